/*
 * Runs one card transaction against the terminal in a small dialog. The constructor picks the
 * controller by the stored medium and subscribes to its shared model, and OnShown opens the port
 * and sends EcrStart. The model's UpdateForm and CloseForm events are marshalled to the UI thread,
 * where ShowModel refreshes the prompt and countdown and Finish closes the dialog with OK or
 * Cancel from the model's result. Closing by any route stops the timer and disconnects.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxvaTo.PlugIn;
using LANRANIX.requests;

namespace LANRANIX
{
	/// <summary>
	/// Sale dialog: opens the medium chosen in the settings, sends EcrStart, shows the terminal's
	/// prompts and timer from the shared model and closes with the result of PosFinish.
	/// </summary>
	public class SaleForm : Form
	{
		public string error = "";

		private ILanranix terminal;
		private SaleFormViewModel model;
		private TransactionType type;
		private decimal amount, cashback, tip;
		private string currency;
		private int remaining;
		private Label amountLabel = new Label ();
		private Label commentsLabel = new Label ();
		private Label timerLabel = new Label ();
		private Button cancelButton = new Button ();
		private Timer timer = new Timer ();

		public SaleForm(TransactionType type, decimal amount, decimal cashback, decimal tip, string currency, bool canSkip)
		{
			this.type = type;
			this.amount = amount;
			this.cashback = cashback;
			this.tip = tip;
			this.currency = currency;

			if (Settings.GetMedium () == "TCP")
				terminal = new TCPControler ();
			else
				terminal = new USBControler ();
			model = terminal.formModel;
			model.Amount = amount.ToString ("F2") + " " + currency;
			// BeginInvoke queues the handler on the form's thread, so the model may raise these
			// events from any thread; it needs the window handle to exist.
			model.UpdateForm += () => BeginInvoke (new Action (ShowModel));
			model.CloseForm += () => BeginInvoke (new Action (Finish));

			Text = type.ToString ();
			ClientSize = new Size (360, 170);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			amountLabel.SetBounds (10, 10, 340, 30);
			amountLabel.Font = new Font (Font.FontFamily, 14, FontStyle.Bold);
			amountLabel.Text = model.Amount;
			commentsLabel.SetBounds (10, 50, 340, 50);
			timerLabel.SetBounds (10, 100, 340, 20);
			cancelButton.SetBounds (260, 130, 90, 28);
			cancelButton.Text = "Cancel";
			cancelButton.Enabled = canSkip;
			cancelButton.Click += CancelClick;
			Controls.AddRange (new Control[]{ amountLabel, commentsLabel, timerLabel, cancelButton });
			timer.Interval = 1000;
			timer.Tick += TimerTick;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown (e);
			// Any failure while opening or sending sets error and DialogResult Cancel, which
			// closes the dialog at once.
			try{
				terminal.SetDefaultPort ();
				terminal.CheckConnection ();
				terminal.SendMessage (new EcrStart (type, amount, cashback, tip, 0, 0, currency));
			}catch(Exception ex){
				error = ex.Message;
				DialogResult = DialogResult.Cancel;
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			timer.Stop ();
			terminal.Disconnect ();
			base.OnFormClosed (e);
		}

		private void ShowModel()
		{
			commentsLabel.Text = model.Comments;
			if (model.StartTimer) {
				// Cleared so that a later UpdateForm does not restart the countdown.
				model.StartTimer = false;
				remaining = model.timer_value;
				timer.Enabled = remaining > 0;
				TimerTick (null, EventArgs.Empty);
			}
		}

		private void TimerTick(object sender, EventArgs e)
		{
			timerLabel.Text = remaining > 0 ? remaining + " s" : "";
			// With remaining 2, the label shows "2 s", then "1 s", then empty as remaining reaches
			// 0 and the timer stops, leaving remaining at -1.
			if (remaining-- <= 0)
				timer.Stop ();
		}

		private void Finish()
		{
			error = model.Comments;
			DialogResult = model.result ? DialogResult.OK : DialogResult.Cancel;
		}

		private void CancelClick(object sender, EventArgs e)
		{
			try{
				// A failure to send is ignored so that Cancel always closes the dialog.
				terminal.SendMessage (new EcrError ());
			}catch(Exception){
			}
			error = model.Comments;
			DialogResult = DialogResult.Cancel;
		}
	}
}
