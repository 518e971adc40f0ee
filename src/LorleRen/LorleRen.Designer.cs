namespace LorleRen
{
    internal class LorleRen : System.ServiceProcess.ServiceBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public LorleRen()
        {
            InitializeComponent();
            base.ServiceName = "LorleRen";
            base.CanStop = true;
            base.CanPauseAndContinue = true;
            base.AutoLog = true;
        }
        private System.ServiceModel.ServiceHost host = null;
        protected override void OnStart(string[] args)
        {
            host = new System.ServiceModel.ServiceHost(typeof(LorleRenBL), new System.Uri("http://localhost:8001/"));




            host.Open();

        }

        protected override void OnStop()
        {
            host.Close();

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "LorleRen";
        }

        #endregion
    }
}
