/*
 * Represents one user as a 15x15 stretched picture with a text label on a Windows Forms surface,
 * and reports clicks on it as that user's id, name and type. drawimg builds the picture at the
 * stored position and places the label above it, while user_img_Click passes the stored identity
 * to OnMouseClicked, which raises mouseClickHandler.
 */
namespace JalroZa
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Drawing.Imaging;

    public class UserPointer
    {
        private PictureBox user_img;
        private Label user_label;
        Point user_pos;
        int id;
        string username;
        int usertype;
        public event MouseClickHandler mouseClickHandler;
        private void drawimg()
        {
            user_img = new PictureBox();
            user_img.Image = global::EvvaNia.Properties.Resources.others_img;
            this.user_img.Location = this.user_pos;
            this.user_img.Size = new System.Drawing.Size(15, 15);
            this.user_img.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.user_label.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            // With user_pos at (100, 40) the label spans x 85 to 135 and y 25 to 40, directly
            // above the image that starts at (100, 40).
            this.user_label.Location = new System.Drawing.Point(user_pos.X-15, user_pos.Y-15);
            this.user_label.Size = new System.Drawing.Size(50, 15);
            this.user_label.TextAlign = System.Drawing.ContentAlignment.TopCenter;


        }
        private void user_img_Click(object sender, EventArgs e)
        {
            this.OnMouseClicked(this.id, this.username, this.usertype);
        }
        protected virtual void OnMouseClicked(int id, string name, int type)
        {
            // The null check skips raising the event when no handler is subscribed.
            if (mouseClickHandler != null)
                mouseClickHandler(id, name, type);
        }
        public int X
        {
            get { return user_pos.X; }
        }
        public int Y
        {
            get { return user_pos.Y; }
        }
        public Point Pos
        {
            get { return user_pos; }
            // Only the stored point changes; the picture box and label keep their locations.
            set { user_pos = value; }
        }
        public bool visible
        {
            set { user_img.Visible = value; }
            get { return user_img.Visible; }
        }
        public PictureBox image
        {
            get { return user_img; }
        }
        public Label label
        {
            get { return user_label; }
        }
    }
}
