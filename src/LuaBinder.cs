using System;

/// <summary>
/// The generated list of wrapped classes: the Lua state calls Bind when it starts, and each class
/// registers its global table.
/// </summary>
public static class LuaBinder
{
	public static void Bind(IntPtr L)
	{
		AudioRecordWrap.Register(L);
		BaseAudioRecordLuaWrap.Register(L);
		CurveClipWrap.Register(L);
		CutsceneWrap.Register(L);
		ForAudioMixerWrap.Register(L);
		ForBulletWrap.Register(L);
		ForSoundsWrap.Register(L);
		MtaServiceWrap.Register(L);
		S1UtilWrap.Register(L);
		TweenerCoreCoCoCOWrap.Register(L);
		ULuaWebViewWrap.Register(L);
		UniWebViewWrap.Register(L);
		ZlibCompressWrap.Register(L);
	}
}
