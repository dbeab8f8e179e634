// Stand-in for the Google AdWords conversion-tracking plug-in: a tracking service, it records nothing.
public static class AdWordsConversionReporter
{
	public static void Init(string androidConversionId, bool repeatable, string iosConversionId, string iosLabel, string iosValue)
	{
	}
}
