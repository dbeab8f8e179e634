// Stand-in for the display library "pumpkin" (the maker's addition BitmapArk): the bitmap made from
// an image file. The image is not loaded here, so it has no draw ops (and no size).
using pumpkin.display;

public class BitmapArk : Bitmap
{
}
