namespace ZenlaRen.Diagram
{
	/// <summary>
	/// Decodes the strings the library keeps scrambled. Nothing is decoded: the argument is
	/// handed back as it is.
	/// </summary>
	internal sealed class NScrambleManager
	{
		internal static string UnScramble(string sText)
		{
			return sText;
		}
	}
}
