/*
 * Declares LiveRuntimeHelper, a public class with no fields or methods.
 */
using JalriVo.Common;

namespace JalriVo
{
	public class LiveRuntimeHelper
	{
	}
}
