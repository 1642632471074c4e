using ProtoBuf;

namespace ClientServerCommon
{
	/// <summary>
	/// The licence server's answer about the client's version.
	/// </summary>
	[ProtoContract]
	public class VersionInfo
	{
		/// <summary>
		/// The client's version may no longer be used.
		/// </summary>
		[ProtoMember(1)] public bool IsUnsupported;

		/// <summary>
		/// Updating to CurrentVersion is mandatory.
		/// </summary>
		[ProtoMember(2)] public bool IsRequired;

		/// <summary>
		/// The latest version, as in 1.2.3.4.
		/// </summary>
		[ProtoMember(3)] public string CurrentVersion;

		/// <summary>
		/// Where the installer of CurrentVersion is downloaded from; null when the server names
		/// none.
		/// </summary>
		[ProtoMember(4)] public string DownloadUrl;
	}
}
