namespace CalbeVio.Models
{
    /// <summary>
    /// The menu entry held as the side menu's selected item (MenuItemSelected).
    /// </summary>
    public class AllVumbers
    {
    }
}
