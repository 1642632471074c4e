using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using ClientServerCommon;
using Common;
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
		/// Loads the stored entities of each type from its folder under Config in the working
		/// directory and registers them as Repository&lt;T&gt;, with a Factory&lt;T&gt; for each;
		/// then makes the default profiles when none is stored.
		/// </summary>
		public void Initialize()
		{
			Register<Filter>();
			Register<ExpressionStat>();
			Register<HudProfile>();
			Register<PopupProfile>();
			Register<FilterGroup>();
			Register<Badge>();
			Register<PlayerAlias>();
			Register<Template<FontOptions>>();
			Register<Template<CellBackground>>();
			Register<Template<BorderOptions>>();
			DefaultProfiles.CreateIfNone();
		}

		static void Register<T>() where T : MultiEntity
		{
			Workflow.RegisterInstance(RepositoryLoadHelper.LoadRepositoryFromRootFolder(LoadFolder<T>(PathsProvider.GetAbsoluteDir<T>())));
			Workflow.RegisterInstance(new Factory<T>());
		}

		/// <summary>
		/// The folder with its sub-folders and the entities stored in them, each entity knowing the
		/// folder it came from. A folder that does not exist is empty.
		/// </summary>
		static MultiEntityRootFolder<T> LoadFolder<T>(string directory) where T : MultiEntity
		{
			var folder = new MultiEntityRootFolder<T>(directory);
			if (!Directory.Exists(directory))
				return folder;

			foreach (string subdirectory in Directory.GetDirectories(directory))
				folder.Children.Add(LoadFolder<T>(subdirectory));

			foreach (string file in Directory.GetFiles(directory))
			{
				T entity = LoadEntity<T>(file);
				if (entity == null)
					continue;

				entity.PathDirectory = directory;
				folder.Children.Add(new MultiEntityTreeItem<T>(entity));
			}
			return folder;
		}

		/// <summary>
		/// A plain file is read as it is, a locked one (a pack's) is opened with the pack key. Null
		/// for any other file, and for one that cannot be read or opened, which is logged.
		/// </summary>
		static T LoadEntity<T>(string file) where T : MultiEntity
		{
			string extension = Path.GetExtension(file);
			if (string.Equals(extension, PathsProvider.GetExtension<T>(), StringComparison.OrdinalIgnoreCase))
			{
				T entity = new SaveLoadObjectProto().LoadObject<T>(file);
				if (entity == null)
					LogSessions.Main.LogWarning($"Can't read {file}");
				return entity;
			}

			if (PathsProvider.GetExtensionLocked<T>() == null || !string.Equals(extension, PathsProvider.GetExtensionLocked<T>(), StringComparison.OrdinalIgnoreCase))
				return null;

			try
			{
				return ProtoHelper.Deserialize<T>(SymmetricCryptHelper.Decrypt(File.ReadAllBytes(file), PacksProvider.Key, PacksProvider.IV));
			}
			catch (Exception e) when (e is InvalidOperationException || e is CryptographicException || e is ProtoException || e is IOException)
			{
				LogSessions.Main.LogException($"Can't open the pack file {file}", e);
				return null;
			}
		}

		/// <summary>
		/// Takes out of Repository&lt;T&gt; the entities of packs locked to be removed unless
		/// purchased (ShouldBeRemovedIfNotPurchased) whose pack the licence answer does not list as
		/// purchased.
		/// </summary>
		public static void RemoveHighlyLockedMultiEntities<T>() where T : MultiEntity
		{
			Repository<T> repository = Workflow.GetOrThrow<Repository<T>>();
			foreach (T entity in repository.ListObjects.Where(x => x.ShouldBeRemovedIfNotPurchased && !LicenseProvider.IsPackPurchased(x.PackId)))
			{
				LogSessions.Main.LogMessage($"{typeof(T).Name} {entity.Name} of the pack {entity.PackId} is not purchased and is removed");
				repository.RemoveObject(entity);
			}
		}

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
