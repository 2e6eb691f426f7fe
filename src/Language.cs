/// <summary>
/// Language names as string constants; each value spells its constant's name, for example English
/// is "English".
/// </summary>
public class Language {
	public const string English = "English";
	public const string ChineseSimplified = "ChineseSimplified";
	public const string ChineseTraditional = "ChineseTraditional";
	public const string Korean = "Korean";
	public const string Arabic = "Arabic";
	public const string French = "French";
	public const string German = "German";
	public const string Spanish = "Spanish";
	public const string Russian = "Russian";
	public const string Italian = "Italian";
	public const string Japanese = "Japanese";
	public const string Portuguese = "Portuguese";
	public const string Dutch = "Dutch";
}
