/*
 * Declares shared callback signatures for messages, mouse clicks and coordinates, plus two enums
 * separating user from others.
 */
namespace JalroZa
{
    public delegate void MessageEventHandler(string message, char msgtype);
    public delegate void MouseClickHandler(int id, string username, int usertype);
    /// <summary>
    /// Coordinates arrive as integers rather than floating-point values.
    /// </summary>
    public delegate void gpsEventHandler(int lat, int lon);

    public enum img_type
    {
        user,
        others
    }

    public enum usr_type
    {
        user,
        others
    }
}
