namespace ZENSATIA.Ubiquity.Network
{
	/// <summary>
	/// Values 0 to 6 follow the order of the .NET PlatformID enumeration; the mobile platforms take
	/// 101 and up to stay out of that range.
	/// </summary>
	enum OSPlatformID {
		///
		///Win32s
		///
		Win32S = 0,
		///
		///Win32 on Windows 95, 98, ME
		///
		Win32Windows = 1,
		///
		///Window NT, 2000, XP etc...
		///
		Win32NT = 2,
		///
		///Window CE
		///
		WinCE = 3,

		///
		///Unix
		///
		Unix = 4,
		///
		///Xbox
		///
		Xbox = 5,
		///
		///Mac OS X
		///
		MacOSX = 6,

        Android = 101,

        iOS = 102
	}
}
