/*
 * Builds a fixed-layout panel of 35 designer sliders flanked by Gain, Max, Min and X labels on
 * both edges, then adds one more slider at run time. The constructor must run InitializeComponent
 * first so the extra slider is added after the designer controls, then looks it up by name and
 * selects it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxtaVio
{
    public class ucEqualizer : UserControl
    {
        private IContainer components = null;
        /// <summary>
        /// Numbers are not positions: ucSlider6 sits at x=260 and ucSlider10 at 156, but TabIndex
        /// rises left to right.
        /// </summary>
        private ucSlider ucSlider1;
        /// <summary>
        /// label1–label4 mark the left edge; label5–label8 repeat them at x≈936–940, just past the
        /// last slider's right edge (910+26).
        /// </summary>
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private ucSlider ucSlider2;
        private ucSlider ucSlider3;
        private ucSlider ucSlider4;
        private ucSlider ucSlider5;
        private ucSlider ucSlider6;
        private ucSlider ucSlider7;
        private ucSlider ucSlider8;
        private ucSlider ucSlider9;
        private ucSlider ucSlider10;
        private ucSlider ucSlider11;
        private ucSlider ucSlider12;
        private ucSlider ucSlider13;
        private ucSlider ucSlider14;
        private ucSlider ucSlider15;
        private ucSlider ucSlider16;
        private ucSlider ucSlider17;
        private ucSlider ucSlider18;
        private ucSlider ucSlider19;
        private ucSlider ucSlider20;
        private ucSlider ucSlider21;
        private ucSlider ucSlider22;
        private ucSlider ucSlider23;
        private ucSlider ucSlider24;
        private ucSlider ucSlider25;
        private ucSlider ucSlider26;
        private ucSlider ucSlider27;
        private ucSlider ucSlider28;
        private ucSlider ucSlider29;
        private ucSlider ucSlider30;
        private ucSlider ucSlider31;
        private ucSlider ucSlider32;
        private ucSlider ucSlider33;
        private ucSlider ucSlider34;
        private ucSlider ucSlider35;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;

        public ucEqualizer()
        {
            this.InitializeComponent();

            this.Controls.Add(new IxtaVio.ucSlider(1));

            // Controls[string] matches Name, and designer sliders are named "ucSlider1" and so on,
            // so only a control named exactly "Slider1" is found; otherwise this yields null.
            ucSlider slider = (ucSlider)this.Controls["Slider1"];

            slider.SetAsSelected(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Places slider k (by position) at x=26k, width 26, inside a 965-pixel-wide control.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucSlider1 = new IxtaVio.ucSlider();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.ucSlider2 = new IxtaVio.ucSlider();
            this.ucSlider3 = new IxtaVio.ucSlider();
            this.ucSlider4 = new IxtaVio.ucSlider();
            this.ucSlider5 = new IxtaVio.ucSlider();
            this.ucSlider6 = new IxtaVio.ucSlider();
            this.ucSlider7 = new IxtaVio.ucSlider();
            this.ucSlider8 = new IxtaVio.ucSlider();
            this.ucSlider9 = new IxtaVio.ucSlider();
            this.ucSlider10 = new IxtaVio.ucSlider();
            this.ucSlider11 = new IxtaVio.ucSlider();
            this.ucSlider12 = new IxtaVio.ucSlider();
            this.ucSlider13 = new IxtaVio.ucSlider();
            this.ucSlider14 = new IxtaVio.ucSlider();
            this.ucSlider15 = new IxtaVio.ucSlider();
            this.ucSlider16 = new IxtaVio.ucSlider();
            this.ucSlider17 = new IxtaVio.ucSlider();
            this.ucSlider18 = new IxtaVio.ucSlider();
            this.ucSlider19 = new IxtaVio.ucSlider();
            this.ucSlider20 = new IxtaVio.ucSlider();
            this.ucSlider21 = new IxtaVio.ucSlider();
            this.ucSlider22 = new IxtaVio.ucSlider();
            this.ucSlider23 = new IxtaVio.ucSlider();
            this.ucSlider24 = new IxtaVio.ucSlider();
            this.ucSlider25 = new IxtaVio.ucSlider();
            this.ucSlider26 = new IxtaVio.ucSlider();
            this.ucSlider27 = new IxtaVio.ucSlider();
            this.ucSlider28 = new IxtaVio.ucSlider();
            this.ucSlider29 = new IxtaVio.ucSlider();
            this.ucSlider30 = new IxtaVio.ucSlider();
            this.ucSlider31 = new IxtaVio.ucSlider();
            this.ucSlider32 = new IxtaVio.ucSlider();
            this.ucSlider33 = new IxtaVio.ucSlider();
            this.ucSlider34 = new IxtaVio.ucSlider();
            this.ucSlider35 = new IxtaVio.ucSlider();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ucSlider1
            // 
            this.ucSlider1.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider1.Location = new System.Drawing.Point(26, 2);
            this.ucSlider1.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider1.Name = "ucSlider1";
            this.ucSlider1.Size = new System.Drawing.Size(26, 186);
            this.ucSlider1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(-2, 5);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(28, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Gain";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(-1, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(27, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Max";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(2, 154);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(23, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Min";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(10, 170);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(13, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "X";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucSlider2
            // 
            this.ucSlider2.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider2.Location = new System.Drawing.Point(52, 2);
            this.ucSlider2.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider2.Name = "ucSlider2";
            this.ucSlider2.Size = new System.Drawing.Size(26, 186);
            this.ucSlider2.TabIndex = 5;
            // 
            // ucSlider3
            // 
            this.ucSlider3.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider3.Location = new System.Drawing.Point(78, 2);
            this.ucSlider3.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider3.Name = "ucSlider3";
            this.ucSlider3.Size = new System.Drawing.Size(26, 186);
            this.ucSlider3.TabIndex = 6;
            // 
            // ucSlider4
            // 
            this.ucSlider4.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider4.Location = new System.Drawing.Point(104, 2);
            this.ucSlider4.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider4.Name = "ucSlider4";
            this.ucSlider4.Size = new System.Drawing.Size(26, 186);
            this.ucSlider4.TabIndex = 7;
            // 
            // ucSlider5
            // 
            this.ucSlider5.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider5.Location = new System.Drawing.Point(130, 2);
            this.ucSlider5.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider5.Name = "ucSlider5";
            this.ucSlider5.Size = new System.Drawing.Size(26, 186);
            this.ucSlider5.TabIndex = 8;
            // 
            // ucSlider6
            // 
            this.ucSlider6.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider6.Location = new System.Drawing.Point(260, 2);
            this.ucSlider6.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider6.Name = "ucSlider6";
            this.ucSlider6.Size = new System.Drawing.Size(26, 186);
            this.ucSlider6.TabIndex = 13;
            // 
            // ucSlider7
            // 
            this.ucSlider7.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider7.Location = new System.Drawing.Point(234, 2);
            this.ucSlider7.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider7.Name = "ucSlider7";
            this.ucSlider7.Size = new System.Drawing.Size(26, 186);
            this.ucSlider7.TabIndex = 12;
            // 
            // ucSlider8
            // 
            this.ucSlider8.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider8.Location = new System.Drawing.Point(208, 2);
            this.ucSlider8.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider8.Name = "ucSlider8";
            this.ucSlider8.Size = new System.Drawing.Size(26, 186);
            this.ucSlider8.TabIndex = 11;
            // 
            // ucSlider9
            // 
            this.ucSlider9.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider9.Location = new System.Drawing.Point(182, 2);
            this.ucSlider9.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider9.Name = "ucSlider9";
            this.ucSlider9.Size = new System.Drawing.Size(26, 186);
            this.ucSlider9.TabIndex = 10;
            // 
            // ucSlider10
            // 
            this.ucSlider10.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider10.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider10.Location = new System.Drawing.Point(156, 2);
            this.ucSlider10.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider10.Name = "ucSlider10";
            this.ucSlider10.Size = new System.Drawing.Size(26, 186);
            this.ucSlider10.TabIndex = 9;
            // 
            // ucSlider11
            // 
            this.ucSlider11.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider11.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider11.Location = new System.Drawing.Point(520, 2);
            this.ucSlider11.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider11.Name = "ucSlider11";
            this.ucSlider11.Size = new System.Drawing.Size(26, 186);
            this.ucSlider11.TabIndex = 23;
            // 
            // ucSlider12
            // 
            this.ucSlider12.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider12.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider12.Location = new System.Drawing.Point(494, 2);
            this.ucSlider12.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider12.Name = "ucSlider12";
            this.ucSlider12.Size = new System.Drawing.Size(26, 186);
            this.ucSlider12.TabIndex = 22;
            // 
            // ucSlider13
            // 
            this.ucSlider13.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider13.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider13.Location = new System.Drawing.Point(468, 2);
            this.ucSlider13.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider13.Name = "ucSlider13";
            this.ucSlider13.Size = new System.Drawing.Size(26, 186);
            this.ucSlider13.TabIndex = 21;
            // 
            // ucSlider14
            // 
            this.ucSlider14.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider14.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider14.Location = new System.Drawing.Point(442, 2);
            this.ucSlider14.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider14.Name = "ucSlider14";
            this.ucSlider14.Size = new System.Drawing.Size(26, 186);
            this.ucSlider14.TabIndex = 20;
            // 
            // ucSlider15
            // 
            this.ucSlider15.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider15.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider15.Location = new System.Drawing.Point(416, 2);
            this.ucSlider15.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider15.Name = "ucSlider15";
            this.ucSlider15.Size = new System.Drawing.Size(26, 186);
            this.ucSlider15.TabIndex = 19;
            // 
            // ucSlider16
            // 
            this.ucSlider16.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider16.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider16.Location = new System.Drawing.Point(390, 2);
            this.ucSlider16.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider16.Name = "ucSlider16";
            this.ucSlider16.Size = new System.Drawing.Size(26, 186);
            this.ucSlider16.TabIndex = 18;
            // 
            // ucSlider17
            // 
            this.ucSlider17.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider17.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider17.Location = new System.Drawing.Point(364, 2);
            this.ucSlider17.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider17.Name = "ucSlider17";
            this.ucSlider17.Size = new System.Drawing.Size(26, 186);
            this.ucSlider17.TabIndex = 17;
            // 
            // ucSlider18
            // 
            this.ucSlider18.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider18.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider18.Location = new System.Drawing.Point(338, 2);
            this.ucSlider18.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider18.Name = "ucSlider18";
            this.ucSlider18.Size = new System.Drawing.Size(26, 186);
            this.ucSlider18.TabIndex = 16;
            // 
            // ucSlider19
            // 
            this.ucSlider19.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider19.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider19.Location = new System.Drawing.Point(312, 2);
            this.ucSlider19.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider19.Name = "ucSlider19";
            this.ucSlider19.Size = new System.Drawing.Size(26, 186);
            this.ucSlider19.TabIndex = 15;
            // 
            // ucSlider20
            // 
            this.ucSlider20.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider20.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider20.Location = new System.Drawing.Point(286, 2);
            this.ucSlider20.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider20.Name = "ucSlider20";
            this.ucSlider20.Size = new System.Drawing.Size(26, 186);
            this.ucSlider20.TabIndex = 14;
            // 
            // ucSlider21
            // 
            this.ucSlider21.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider21.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider21.Location = new System.Drawing.Point(780, 2);
            this.ucSlider21.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider21.Name = "ucSlider21";
            this.ucSlider21.Size = new System.Drawing.Size(26, 186);
            this.ucSlider21.TabIndex = 33;
            // 
            // ucSlider22
            // 
            this.ucSlider22.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider22.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider22.Location = new System.Drawing.Point(754, 2);
            this.ucSlider22.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider22.Name = "ucSlider22";
            this.ucSlider22.Size = new System.Drawing.Size(26, 186);
            this.ucSlider22.TabIndex = 32;
            // 
            // ucSlider23
            // 
            this.ucSlider23.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider23.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider23.Location = new System.Drawing.Point(728, 2);
            this.ucSlider23.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider23.Name = "ucSlider23";
            this.ucSlider23.Size = new System.Drawing.Size(26, 186);
            this.ucSlider23.TabIndex = 31;
            // 
            // ucSlider24
            // 
            this.ucSlider24.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider24.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider24.Location = new System.Drawing.Point(702, 2);
            this.ucSlider24.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider24.Name = "ucSlider24";
            this.ucSlider24.Size = new System.Drawing.Size(26, 186);
            this.ucSlider24.TabIndex = 30;
            // 
            // ucSlider25
            // 
            this.ucSlider25.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider25.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider25.Location = new System.Drawing.Point(676, 2);
            this.ucSlider25.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider25.Name = "ucSlider25";
            this.ucSlider25.Size = new System.Drawing.Size(26, 186);
            this.ucSlider25.TabIndex = 29;
            // 
            // ucSlider26
            // 
            this.ucSlider26.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider26.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider26.Location = new System.Drawing.Point(650, 2);
            this.ucSlider26.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider26.Name = "ucSlider26";
            this.ucSlider26.Size = new System.Drawing.Size(26, 186);
            this.ucSlider26.TabIndex = 28;
            // 
            // ucSlider27
            // 
            this.ucSlider27.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider27.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider27.Location = new System.Drawing.Point(624, 2);
            this.ucSlider27.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider27.Name = "ucSlider27";
            this.ucSlider27.Size = new System.Drawing.Size(26, 186);
            this.ucSlider27.TabIndex = 27;
            // 
            // ucSlider28
            // 
            this.ucSlider28.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider28.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider28.Location = new System.Drawing.Point(598, 2);
            this.ucSlider28.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider28.Name = "ucSlider28";
            this.ucSlider28.Size = new System.Drawing.Size(26, 186);
            this.ucSlider28.TabIndex = 26;
            // 
            // ucSlider29
            // 
            this.ucSlider29.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider29.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider29.Location = new System.Drawing.Point(572, 2);
            this.ucSlider29.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider29.Name = "ucSlider29";
            this.ucSlider29.Size = new System.Drawing.Size(26, 186);
            this.ucSlider29.TabIndex = 25;
            // 
            // ucSlider30
            // 
            this.ucSlider30.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider30.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider30.Location = new System.Drawing.Point(546, 2);
            this.ucSlider30.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider30.Name = "ucSlider30";
            this.ucSlider30.Size = new System.Drawing.Size(26, 186);
            this.ucSlider30.TabIndex = 24;
            // 
            // ucSlider31
            // 
            this.ucSlider31.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider31.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider31.Location = new System.Drawing.Point(910, 2);
            this.ucSlider31.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider31.Name = "ucSlider31";
            this.ucSlider31.Size = new System.Drawing.Size(26, 186);
            this.ucSlider31.TabIndex = 38;
            // 
            // ucSlider32
            // 
            this.ucSlider32.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider32.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider32.Location = new System.Drawing.Point(884, 2);
            this.ucSlider32.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider32.Name = "ucSlider32";
            this.ucSlider32.Size = new System.Drawing.Size(26, 186);
            this.ucSlider32.TabIndex = 37;
            // 
            // ucSlider33
            // 
            this.ucSlider33.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider33.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider33.Location = new System.Drawing.Point(858, 2);
            this.ucSlider33.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider33.Name = "ucSlider33";
            this.ucSlider33.Size = new System.Drawing.Size(26, 186);
            this.ucSlider33.TabIndex = 36;
            // 
            // ucSlider34
            // 
            this.ucSlider34.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider34.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider34.Location = new System.Drawing.Point(832, 2);
            this.ucSlider34.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider34.Name = "ucSlider34";
            this.ucSlider34.Size = new System.Drawing.Size(26, 186);
            this.ucSlider34.TabIndex = 35;
            // 
            // ucSlider35
            // 
            this.ucSlider35.BackColor = System.Drawing.SystemColors.Control;
            this.ucSlider35.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucSlider35.Location = new System.Drawing.Point(806, 2);
            this.ucSlider35.Margin = new System.Windows.Forms.Padding(0);
            this.ucSlider35.Name = "ucSlider35";
            this.ucSlider35.Size = new System.Drawing.Size(26, 186);
            this.ucSlider35.TabIndex = 34;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(940, 170);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(13, 13);
            this.label5.TabIndex = 42;
            this.label5.Text = "X";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(939, 154);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(23, 13);
            this.label6.TabIndex = 41;
            this.label6.Text = "Min";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(936, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(27, 13);
            this.label7.TabIndex = 40;
            this.label7.Text = "Max";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(936, 5);
            this.label8.Margin = new System.Windows.Forms.Padding(0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(28, 13);
            this.label8.TabIndex = 39;
            this.label8.Text = "Gain";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucEqualizer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.ucSlider31);
            this.Controls.Add(this.ucSlider32);
            this.Controls.Add(this.ucSlider33);
            this.Controls.Add(this.ucSlider34);
            this.Controls.Add(this.ucSlider35);
            this.Controls.Add(this.ucSlider21);
            this.Controls.Add(this.ucSlider22);
            this.Controls.Add(this.ucSlider23);
            this.Controls.Add(this.ucSlider24);
            this.Controls.Add(this.ucSlider25);
            this.Controls.Add(this.ucSlider26);
            this.Controls.Add(this.ucSlider27);
            this.Controls.Add(this.ucSlider28);
            this.Controls.Add(this.ucSlider29);
            this.Controls.Add(this.ucSlider30);
            this.Controls.Add(this.ucSlider11);
            this.Controls.Add(this.ucSlider12);
            this.Controls.Add(this.ucSlider13);
            this.Controls.Add(this.ucSlider14);
            this.Controls.Add(this.ucSlider15);
            this.Controls.Add(this.ucSlider16);
            this.Controls.Add(this.ucSlider17);
            this.Controls.Add(this.ucSlider18);
            this.Controls.Add(this.ucSlider19);
            this.Controls.Add(this.ucSlider20);
            this.Controls.Add(this.ucSlider6);
            this.Controls.Add(this.ucSlider7);
            this.Controls.Add(this.ucSlider8);
            this.Controls.Add(this.ucSlider9);
            this.Controls.Add(this.ucSlider10);
            this.Controls.Add(this.ucSlider5);
            this.Controls.Add(this.ucSlider4);
            this.Controls.Add(this.ucSlider3);
            this.Controls.Add(this.ucSlider2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ucSlider1);
            this.Name = "ucEqualizer";
            this.Size = new System.Drawing.Size(965, 195);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


    }
}
