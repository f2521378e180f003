/*
 * Two alignment choices, left or right, for images in custom controls.
 */
namespace CalbeVio.CustomControls
{
    public enum ImageAlignment { Left, Right }
}
