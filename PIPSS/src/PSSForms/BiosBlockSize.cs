/*
 * Asks which size the SPI flash BIOS boot block is and records the choice as a numeric code. The
 * constructor stores the caller's title and LPH value and hides the 2, 4 and 8 MB choices unless
 * LPH is "TGL". On closing, whether by OK or otherwise, the checked radio button's Tag becomes the
 * code appended to Answers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PIPSS.PSSForms
{
   ///<summary>
   /// BiosBlockSize form
   ///</summary>
   public partial class BiosBlockSize : Form
   {
      private AMT_SW_GUI.InnerPane innerPane1;

      private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
      private AMT_SW_GUI.AMT_Lable lblQuest1;
      private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
      private AMT_SW_GUI.AMT_RadioButton rdb1X4;
      private AMT_SW_GUI.AMT_RadioButton rdb2X2;
      private AMT_SW_GUI.AMT_RadioButton rdb1X2_2X1;
      private AMT_SW_GUI.AMT_RadioButton rdb1X4_4X1;
      private AMT_SW_GUI.AMT_RadioButton rdb1X1;
      private AMT_SW_GUI.AMT_OuterButton btnOK;
      private AMT_SW_GUI.AMT_RadioButton rdb2MB;

      private AMT_SW_GUI.AMT_RadioButton rdb4MB;
      private AMT_SW_GUI.AMT_RadioButton rdb8MB;

      ///<summary>
      /// Get/Set the answer
      ///</summary>
      public System.Collections.ArrayList Answers { get; set; }

      /// <summary>
      /// Compared only against "TGL", both when hiding options and when choosing which buttons the
      /// closing handler reads.
      /// </summary>
      public string LPH { get; set; }

      ///<summary>
      /// Constructor
      ///</summary>
      public BiosBlockSize(string title, string lph)
      {
         this.InitializeComponent();

         this.LPH = lph;

         // Starts empty; the closing handler is what adds to it.
         this.Answers = new ArrayList();

         if (this.LPH != "TGL")
         {
            this.rdb2MB.Visible = false;
            this.rdb4MB.Visible = false;
            this.rdb8MB.Visible = false;
         }
         this.Text = title;
      }

      ///<summary>
      /// Closes the form
      ///</summary>
      private void btnOK_Click(object sender, EventArgs e)
      {
         this.Close();
      }

      /// <summary>
      /// Builds the list of answerable buttons, takes the first checked one, and parses its Tag.
      /// For example, with 1 MB checked, Tag "4" yields 4. If nothing is checked, -1 is recorded.
      /// </summary>
      private void BiosBlockSize_FormClosing(object sender, FormClosingEventArgs e)
      {
         // Determine the selected boot block size
         int blockSizeCode = -1;
         List<AMT_SW_GUI.AMT_RadioButton> RbtnList = new List<AMT_SW_GUI.AMT_RadioButton>();
         RbtnList.Add(this.rdb1X2_2X1);
         RbtnList.Add(this.rdb1X4);
         RbtnList.Add(this.rdb2X2);
         RbtnList.Add(this.rdb1X4_4X1);
         RbtnList.Add(this.rdb1X1);
         if (this.LPH == "TGL")
         {
            RbtnList.Add(this.rdb2MB);
            RbtnList.Add(this.rdb4MB);
            RbtnList.Add(this.rdb8MB);
         }
         foreach (AMT_SW_GUI.AMT_RadioButton button in RbtnList)
         {
            if (button.Checked)
            {
               // Some Tags are ints and some are strings, so ToString lets int.Parse handle both.
               blockSizeCode = int.Parse(button.Tag.ToString());
               break;
            }
         }


         // Appends one value on every FormClosing event.
         this.Answers.Add(blockSizeCode);
      }

      private void amT_RadioButton1_CheckedChanged(object sender, EventArgs e)
      {

      }

      private void lblQuest1_Click(object sender, EventArgs e)
      {

      }
   }
}
