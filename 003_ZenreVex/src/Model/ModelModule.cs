using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	public class ModelModule
	{
		static readonly object protoMetadataLock = new object();
		static bool isProtoMetadataLoaded;

		/// <summary>
		/// Adds ProtoObject and every type reachable from it through [ProtoInclude] to protobuf-net's
		/// default model and compiles their serializers, so the whole entity hierarchy is known
		/// before the first file is loaded or saved. Later calls do nothing.
		/// </summary>
		public static void LoadProtoMetadata()
		{
			lock (protoMetadataLock)
			{
				if (isProtoMetadataLoaded)
					return;

				RuntimeTypeModel model = RuntimeTypeModel.Default;
				List<Type> types = GetProtoIncludedTypes(typeof(ProtoObject));
				foreach (Type type in types)
					model.Add(type, true);
				foreach (Type type in types)
					model[type].CompileInPlace();

				isProtoMetadataLoaded = true;
			}
		}

		/// <summary>
		/// The root followed by its ProtoInclude subtypes, breadth first, so every base type comes
		/// before its subtypes.
		/// </summary>
		static List<Type> GetProtoIncludedTypes(Type root)
		{
			var types = new List<Type> { root };
			var seen = new HashSet<Type> { root };
			for (int i = 0; i < types.Count; ++i)
			{
				foreach (ProtoIncludeAttribute include in types[i].GetCustomAttributes(typeof(ProtoIncludeAttribute), false))
				{
					if (include.KnownType != null && seen.Add(include.KnownType))
						types.Add(include.KnownType);
				}
			}
			return types;
		}
	}
}
