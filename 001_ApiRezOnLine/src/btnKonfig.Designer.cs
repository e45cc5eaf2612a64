namespace ApiRezOnLine
{
    partial class btnKonf
    {
        /// <summary>
        /// Wymagana zmienna projektanta.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Wyczyść wszystkie używane zasoby.
        /// </summary>
        /// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; Fałsz w przeciwnym wypadku.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod generowany przez Projektanta składników

        /// <summary>
        /// Metoda wymagana do obsługi projektanta — nie należy modyfikować
        /// jej zawartości w edytorze kodu.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(btnKonf));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbNazwa = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbDll = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbLogin = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbHaslo = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbURL = new System.Windows.Forms.TextBox();
            this.btnKonfig = new System.Windows.Forms.Button();
            this.btnPolacz = new System.Windows.Forms.Button();
            this.btnTestPlugin = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSetAllotment = new System.Windows.Forms.Button();
            this.btnSetPrice = new System.Windows.Forms.Button();
            this.btnGetOrders = new System.Windows.Forms.Button();
            this.btnSetOrders = new System.Windows.Forms.Button();
            this.lblHotel = new System.Windows.Forms.Label();
            this.cbHotelCode = new System.Windows.Forms.ComboBox();
            this.lblRate = new System.Windows.Forms.Label();
            this.cbRatePlan = new System.Windows.Forms.ComboBox();
            this.lblPomInt = new System.Windows.Forms.Label();
            this.lblPomStr = new System.Windows.Forms.Label();
            this.tbPomStr = new System.Windows.Forms.TextBox();
            this.nudPomInt = new System.Windows.Forms.NumericUpDown();
            this.lblPolaczono = new System.Windows.Forms.Label();
            this.btnGetPrice = new System.Windows.Forms.Button();
            this.brnGetRooms = new System.Windows.Forms.Button();
            this.btnSetPriceAdnAllotment = new System.Windows.Forms.Button();
            this.btnGetAllOrders = new System.Windows.Forms.Button();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.nudPomInt)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbNazwa
            // 
            resources.ApplyResources(this.tbNazwa, "tbNazwa");
            this.tbNazwa.Name = "tbNazwa";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbDll
            // 
            resources.ApplyResources(this.tbDll, "tbDll");
            this.tbDll.Name = "tbDll";
            this.tbDll.TextChanged += new System.EventHandler(this.tbDll_TextChanged_1);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label4.Click += new System.EventHandler(this.label4_Click);
            // 
            // tbLogin
            // 
            resources.ApplyResources(this.tbLogin, "tbLogin");
            this.tbLogin.Name = "tbLogin";
            this.tbLogin.TextChanged += new System.EventHandler(this.tbDll_TextChanged_1);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbHaslo
            // 
            resources.ApplyResources(this.tbHaslo, "tbHaslo");
            this.tbHaslo.Name = "tbHaslo";
            this.tbHaslo.TextChanged += new System.EventHandler(this.tbDll_TextChanged_1);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbURL
            // 
            resources.ApplyResources(this.tbURL, "tbURL");
            this.tbURL.Name = "tbURL";
            this.tbURL.TextChanged += new System.EventHandler(this.tbDll_TextChanged_1);
            // 
            // btnKonfig
            // 
            resources.ApplyResources(this.btnKonfig, "btnKonfig");
            this.btnKonfig.Name = "btnKonfig";
            this.btnKonfig.UseVisualStyleBackColor = true;
            this.btnKonfig.Click += new System.EventHandler(this.btnKonfig_Click);
            // 
            // btnPolacz
            // 
            resources.ApplyResources(this.btnPolacz, "btnPolacz");
            this.btnPolacz.Name = "btnPolacz";
            this.btnPolacz.UseVisualStyleBackColor = true;
            this.btnPolacz.Click += new System.EventHandler(this.btnPolacz_Click);
            // 
            // btnTestPlugin
            // 
            resources.ApplyResources(this.btnTestPlugin, "btnTestPlugin");
            this.btnTestPlugin.Name = "btnTestPlugin";
            this.btnTestPlugin.UseVisualStyleBackColor = true;
            this.btnTestPlugin.Click += new System.EventHandler(this.btnTestPlugin_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSetAllotment
            // 
            resources.ApplyResources(this.btnSetAllotment, "btnSetAllotment");
            this.btnSetAllotment.Name = "btnSetAllotment";
            this.btnSetAllotment.UseVisualStyleBackColor = true;
            this.btnSetAllotment.Click += new System.EventHandler(this.btnSetAllotment_Click);
            // 
            // btnSetPrice
            // 
            resources.ApplyResources(this.btnSetPrice, "btnSetPrice");
            this.btnSetPrice.Name = "btnSetPrice";
            this.btnSetPrice.UseVisualStyleBackColor = true;
            this.btnSetPrice.Click += new System.EventHandler(this.btnSetPrice_Click);
            // 
            // btnGetOrders
            // 
            resources.ApplyResources(this.btnGetOrders, "btnGetOrders");
            this.btnGetOrders.Name = "btnGetOrders";
            this.btnGetOrders.UseVisualStyleBackColor = true;
            this.btnGetOrders.Click += new System.EventHandler(this.btnGetOrders_Click);
            // 
            // btnSetOrders
            // 
            resources.ApplyResources(this.btnSetOrders, "btnSetOrders");
            this.btnSetOrders.Name = "btnSetOrders";
            this.btnSetOrders.UseVisualStyleBackColor = true;
            this.btnSetOrders.Click += new System.EventHandler(this.btnSetOrders_Click);
            // 
            // lblHotel
            // 
            resources.ApplyResources(this.lblHotel, "lblHotel");
            this.lblHotel.Name = "lblHotel";
            // 
            // cbHotelCode
            // 
            this.cbHotelCode.FormattingEnabled = true;
            resources.ApplyResources(this.cbHotelCode, "cbHotelCode");
            this.cbHotelCode.Name = "cbHotelCode";
            this.cbHotelCode.SelectedIndexChanged += new System.EventHandler(this.cbHotelCode_SelectedIndexChanged);
            this.cbHotelCode.TextChanged += new System.EventHandler(this.cbHotelCode_TextChanged);
            // 
            // lblRate
            // 
            resources.ApplyResources(this.lblRate, "lblRate");
            this.lblRate.Name = "lblRate";
            // 
            // cbRatePlan
            // 
            this.cbRatePlan.FormattingEnabled = true;
            resources.ApplyResources(this.cbRatePlan, "cbRatePlan");
            this.cbRatePlan.Name = "cbRatePlan";
            this.cbRatePlan.SelectedIndexChanged += new System.EventHandler(this.cbRatePlan_SelectedIndexChanged);
            // 
            // lblPomInt
            // 
            resources.ApplyResources(this.lblPomInt, "lblPomInt");
            this.lblPomInt.Name = "lblPomInt";
            // 
            // lblPomStr
            // 
            resources.ApplyResources(this.lblPomStr, "lblPomStr");
            this.lblPomStr.Name = "lblPomStr";
            // 
            // tbPomStr
            // 
            resources.ApplyResources(this.tbPomStr, "tbPomStr");
            this.tbPomStr.Name = "tbPomStr";
            // 
            // nudPomInt
            // 
            resources.ApplyResources(this.nudPomInt, "nudPomInt");
            this.nudPomInt.Maximum = new decimal(new int[] {
            1410065407,
            2,
            0,
            0});
            this.nudPomInt.Name = "nudPomInt";
            this.nudPomInt.ValueChanged += new System.EventHandler(this.nudPomInt_ValueChanged);
            // 
            // lblPolaczono
            // 
            resources.ApplyResources(this.lblPolaczono, "lblPolaczono");
            this.lblPolaczono.ForeColor = System.Drawing.Color.Blue;
            this.lblPolaczono.Name = "lblPolaczono";
            // 
            // btnGetPrice
            // 
            resources.ApplyResources(this.btnGetPrice, "btnGetPrice");
            this.btnGetPrice.Name = "btnGetPrice";
            this.btnGetPrice.UseVisualStyleBackColor = true;
            this.btnGetPrice.Click += new System.EventHandler(this.btnGetPrice_Click);
            // 
            // brnGetRooms
            // 
            resources.ApplyResources(this.brnGetRooms, "brnGetRooms");
            this.brnGetRooms.Name = "brnGetRooms";
            this.brnGetRooms.UseVisualStyleBackColor = true;
            this.brnGetRooms.Click += new System.EventHandler(this.brnGetRooms_Click);
            // 
            // btnSetPriceAdnAllotment
            // 
            resources.ApplyResources(this.btnSetPriceAdnAllotment, "btnSetPriceAdnAllotment");
            this.btnSetPriceAdnAllotment.Name = "btnSetPriceAdnAllotment";
            this.btnSetPriceAdnAllotment.UseVisualStyleBackColor = true;
            this.btnSetPriceAdnAllotment.Click += new System.EventHandler(this.btnSetPriceAdnAllotment_Click);
            // 
            // btnGetAllOrders
            // 
            resources.ApplyResources(this.btnGetAllOrders, "btnGetAllOrders");
            this.btnGetAllOrders.Name = "btnGetAllOrders";
            this.btnGetAllOrders.UseVisualStyleBackColor = true;
            this.btnGetAllOrders.Click += new System.EventHandler(this.btnGetAllOrders_Click);
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // linkLabel2
            // 
            resources.ApplyResources(this.linkLabel2, "linkLabel2");
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.TabStop = true;
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // linkLabel3
            // 
            resources.ApplyResources(this.linkLabel3, "linkLabel3");
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.TabStop = true;
            this.linkLabel3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked);
            // 
            // btnKonf
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkLabel3);
            this.Controls.Add(this.linkLabel2);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.btnGetAllOrders);
            this.Controls.Add(this.brnGetRooms);
            this.Controls.Add(this.lblPolaczono);
            this.Controls.Add(this.nudPomInt);
            this.Controls.Add(this.cbRatePlan);
            this.Controls.Add(this.lblRate);
            this.Controls.Add(this.cbHotelCode);
            this.Controls.Add(this.lblHotel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnTestPlugin);
            this.Controls.Add(this.btnSetOrders);
            this.Controls.Add(this.btnGetOrders);
            this.Controls.Add(this.btnGetPrice);
            this.Controls.Add(this.btnSetPrice);
            this.Controls.Add(this.btnSetPriceAdnAllotment);
            this.Controls.Add(this.btnSetAllotment);
            this.Controls.Add(this.btnPolacz);
            this.Controls.Add(this.btnKonfig);
            this.Controls.Add(this.tbPomStr);
            this.Controls.Add(this.lblPomStr);
            this.Controls.Add(this.lblPomInt);
            this.Controls.Add(this.tbHaslo);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbURL);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbLogin);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbDll);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbNazwa);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "btnKonf";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.btnKonf_FormClosing);
            this.Load += new System.EventHandler(this.btnKonf_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudPomInt)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
