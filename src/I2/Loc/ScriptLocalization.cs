/*
 * Exposes localized button labels as static properties, each looking up its same-named key through
 * LocalizationManager.
 */
using UnityEngine;

namespace I2.Loc
{
	public static class ScriptLocalization
	{
		/// <summary>
		/// No value is cached, so every read repeats the lookup.
		/// </summary>
		public static string BTN_CONTINUE { get{ return LocalizationManager.GetTranslation("BTN_CONTINUE"   ,true,0,true,false,null,null 
														); } }
		public static string BTN_START_GAME { get{ return LocalizationManager.GetTranslation("BTN_START_GAME"   ,true,0,true,false,null,null 
														); } }

	}
}
