/// <summary>
/// One banner of the festival (event) banners that the home menu shows and hands to its banner
/// parts (IFestivalBannerParts.notify). The callers only pass it on.
/// </summary>
public class FestivalBannerInfo
{
}
