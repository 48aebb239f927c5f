/*
 * Plain record of one user's id, name, type and position, with latitude and longitude held as
 * integers in 3600-times scaled units; the constructor copies each argument into its field
 * unchanged.
 */
namespace JalroZa
{
    using System.Windows.Forms;
    using System.Drawing.Imaging;

    internal class userGroup
    {
        public int userID;
        public string username;
        public int usertype;    //0 for professor, 1 for student
        public int userLat;     //scaled 3600 times
        public int userLong;    //scaled 3600 times

        public userGroup(int UID, string UName, int UUsertype, int ULat, int ULong)
        {
            userID = UID;
            username = UName;
            usertype = UUsertype;
            userLat = ULat;
            userLong = ULong;
        }
    }
}
