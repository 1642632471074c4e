/*
 * Exposes an IsActive flag for data binding. It turns on when a request is seen, and turns off
 * after an error or when a later enqueue comes more than 20 seconds after the last request. Each
 * change goes through DispatcherHelper.Invoke and raises a change notification.
 */
using System;
using System.Windows;
using System.Windows.Threading;

using Common;
using ZenreVex.Common;

namespace ZenreVex.Hud.Indicators
{
    public class PokerMasterReloginRequiredIndicator : ObservableObject
    {
        private DateTime? _requestTime = null;
        private bool _isActive = false;

        private void MessageQueue_OnEnqueue(object sender)
        {
            if (!IsActive)
                return;

            // For example, with a request at second 0, an enqueue at second 21 clears the flag,
            // while one at second 15 leaves it set.
            if (_requestTime != null && (DateTime.Now - _requestTime.Value).TotalSeconds > 20)
            {
                DispatcherHelper.Invoke(() =>
                {
                    IsActive = false;
                });
            }
        }

        private void MessageQueue_OnError(object sender)
        {
            if (IsActive)
            {
                DispatcherHelper.Invoke(() =>
                {
                    IsActive = false;
                });
            }
        }

        private void MessageQueue_OnRequest(object sender)
        {
            // Every request refreshes the timestamp, even when the flag is already active, which
            // restarts the 20-second window.
            _requestTime = DateTime.Now;

            if (!IsActive)
            {
                DispatcherHelper.Invoke(() =>
                {
                    IsActive = true;
                });
            }
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                _isActive = value;
                RaisePropertyChanged(nameof(IsActive));
            }
        }       
    }
}
