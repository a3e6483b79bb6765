/*
 * Shows pass/fail icons for the local agent checks: LAN and WLAN ping, communication and version
 * match. SetData picks each icon from imageList1 by its "success" or "failure" key, hides the rows
 * the caller does not want, and shifts the layout when both ping rows are shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using AMT_SW_GUI;

namespace ConfigGuiUtils
{
    public partial class LocalConnectivityRes : Form
    {
        public LocalConnectivityRes()
        {
            this.InitializeComponent();
        }

        private void AmTOuterButton1Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Positions are shifted from wherever the controls currently sit, starting from the
        /// designer layout.
        /// </summary>
        public void SetData(bool pingLAN, bool pingWLAN, bool showPingLAN, bool showPingWLAN, bool communicate, bool versionMatch, bool versionMatchDisplay)
        {
            // The hidden version row leaves its space empty, and nothing below it moves up.
            if (versionMatchDisplay == false)
            {
                version_res.Visible = false;
                lblVersionMatch.Visible = false;
            }
            pingLAN_res.Image = pingLAN ? imageList1.Images["success"] : imageList1.Images["failure"];
            pingWLAN_res.Image = pingWLAN ? imageList1.Images["success"] : imageList1.Images["failure"];


            communicate_res.Image = communicate ? imageList1.Images["success"] : imageList1.Images["failure"];
            version_res.Image = versionMatch ? imageList1.Images["success"] : imageList1.Images["failure"];

            lnlLANPing.Visible = showPingLAN;
            lnlWLANPing.Visible = showPingWLAN;
            pingLAN_res.Visible = showPingLAN;
            pingWLAN_res.Visible = showPingWLAN;

            // Both ping rows start at Y=30, so a single ping row fills that slot. With both rows
            // shown, the WLAN row moves to Y=60 and the communication row (66→96) and version row
            // (103→133) move down by 30. The pane, button and form also grow or move by 30.
            if ((showPingLAN == true) && (showPingWLAN == true))
            {
                lnlWLANPing.Location = new Point(lnlWLANPing.Location.X, lnlWLANPing.Location.Y + 30);
                pingWLAN_res.Location = new Point(pingWLAN_res.Location.X, pingWLAN_res.Location.Y + 30); 

                communicate_res.Location = new Point(communicate_res.Location.X, communicate_res.Location.Y+30);
                communication.Location = new Point(communication.Location.X, communication.Location.Y+30);
                version_res.Location = new Point(version_res.Location.X, version_res.Location.Y+30);
                lblVersionMatch.Location = new Point(lblVersionMatch.Location.X, lblVersionMatch.Location.Y+30);
                innerPane1.Size = new Size(innerPane1.Size.Width, innerPane1.Size.Height + 30);
                amT_OuterButton1.Location = new Point(amT_OuterButton1.Location.X, amT_OuterButton1.Location.Y + 30);
                Size = new Size(Size.Width, Size.Height + 30);
            }

            // Each icon's Name gets the same key as the image it shows, so the result can be read
            // from the control name.
            pingLAN_res.Name = pingLAN ? "success" : "failure";
            pingWLAN_res.Name = pingWLAN ? "success" : "failure";

            communicate_res.Name = communicate ? "success" : "failure";
            version_res.Name = versionMatch ? "success" : "failure";
        }
    }
}
