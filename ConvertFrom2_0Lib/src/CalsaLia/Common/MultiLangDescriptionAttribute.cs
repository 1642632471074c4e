/*
 * Custom attribute carrying four optional strings: a short English and a short Russian
 * description, and an English and a Russian prefix for a detailed description. Each property sits
 * over its own backing field and has accessors marked not to be inlined. Nothing is validated or
 * defaulted, so unset values stay null.
 */
using System;
using System.Runtime.CompilerServices;

namespace CalsaLia.Common
{
	public class MultiLangDescriptionAttribute : Attribute
	{
		private string _engDes;
		public string EngDes
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._engDes;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._engDes = value;
			}
		}
		private string _rusDes;
		public string RusDes
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._rusDes;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._rusDes = value;
			}
		}
		/// <summary>
		/// The prefixes are stored apart from the short descriptions; this attribute never combines
		/// them.
		/// </summary>
		private string _engDetailedDesPrefix;
		public string EngDetailedDesPrefix
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._engDetailedDesPrefix;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._engDetailedDesPrefix = value;
			}
		}
		private string _rusDetailedDesPrevix;
		public string RusDetailedDesPrevix
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this._rusDetailedDesPrevix;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this._rusDetailedDesPrevix = value;
			}
		}
	}
}
