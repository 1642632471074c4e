using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Common
{
    /// <summary>
    /// Links the drag and drop controller to the view models: reads drag data from IDragSource and
    /// IMultipleDragSource data contexts, and hands dropped data to the IDropReceiver&lt;T&gt;
    /// interfaces a drop target's data context implements.
    /// </summary>
    public static class DragDropCastHelper
    {
        /// <summary>
        /// Null when the data context is no drag source or has nothing to drag. Drag data that is
        /// already a DragInfo is used as it is.
        /// </summary>
        public static DragInfo GetDragData(object dataContext)
        {
            IEnumerable<object> datas;
            if (dataContext is IMultipleDragSource multipleSource)
                datas = multipleSource.GetDragDatas() ?? new List<object>();
            else if (dataContext is IDragSource source)
                datas = new[] { source.GetDragData() };
            else
                return null;

            var dataList = datas.Where(x => x != null).ToList();
            if (dataList.Count == 0)
                return null;
            if (dataList.Count == 1 && dataList[0] is DragInfo dragInfo)
                return dragInfo;

            var info = new DragInfo();
            dataList.ForEach(info.AddDataAndCast);
            return info;
        }

        /// <summary>
        /// True when one of the target's receivers accepts the data of its type, asked in the order
        /// the interfaces are declared.
        /// </summary>
        public static bool CanDrop(object dropTargetDataContext, DragInfo dragInfo)
        {
            return GetReceivers(dropTargetDataContext, dragInfo).Any(x => x.CanReceive());
        }

        /// <summary>
        /// The data goes to the first receiver that accepts it.
        /// </summary>
        public static void Drop(object dropTargetDataContext, DragInfo dragInfo)
        {
            GetReceivers(dropTargetDataContext, dragInfo).FirstOrDefault(x => x.CanReceive())?.Receive();
        }

        /// <summary>
        /// One entry for each IDropReceiver&lt;T&gt; of the target for which the drag carries data of
        /// type T; a receiver of DragInfo gets the whole drag.
        /// </summary>
        private static IEnumerable<ReceiverCall> GetReceivers(object dropTargetDataContext, DragInfo dragInfo)
        {
            if (dropTargetDataContext == null || dragInfo == null)
                yield break;

            foreach (Type receiverType in dropTargetDataContext.GetType().GetInterfaces()
                         .Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IDropReceiver<>)))
            {
                Type dataType = receiverType.GetGenericArguments()[0];
                object data = dataType.IsInstanceOfType(dragInfo)
                    ? dragInfo
                    : dragInfo.Datas.Values.FirstOrDefault(dataType.IsInstanceOfType);
                if (data != null)
                    yield return new ReceiverCall(dropTargetDataContext, receiverType, data);
            }
        }

        private class ReceiverCall
        {
            private readonly object receiver;
            private readonly Type receiverType;
            private readonly object data;

            public ReceiverCall(object receiver, Type receiverType, object data)
            {
                this.receiver = receiver;
                this.receiverType = receiverType;
                this.data = data;
            }

            public bool CanReceive()
            {
                return (bool)receiverType.GetMethod("OnDragOver").Invoke(receiver, new[] { data });
            }

            public void Receive()
            {
                receiverType.GetMethod("Receive").Invoke(receiver, new[] { data });
            }
        }
    }
}
