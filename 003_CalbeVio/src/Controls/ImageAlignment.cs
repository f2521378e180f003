/*
 * Two alignment choices, left or right, for placing an image.
 */
namespace CalbeVio.Controls
{
    public enum ImageAlignment { Left, Right }
}
