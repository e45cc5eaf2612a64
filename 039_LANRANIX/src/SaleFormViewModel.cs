/*
 * Holds the sale dialog's state. The serial and TCP controllers give it to each response they run.
 * Commit raises UpdateForm only when a handler is attached. Close raises CloseForm directly.
 */
namespace LANRANIX
{
	public class SaleFormViewModel : ViewModel
	{
		public delegate void UpdateFormHandler();
		public delegate void CloseFormHandler();

		public event UpdateFormHandler UpdateForm;
		public event CloseFormHandler CloseForm;

		public string Comments { get; set; }
		public string Amount { get; set; }
		public bool StartTimer { get; set; }
		public int timer_value { get; set; }
		public int keyboard_options { get; set; }
		public bool result { get; set; }


		public override void Commit()
		{
			if (UpdateForm != null)
				UpdateForm();
		}

		public override void Close()
		{
			this.CloseForm();
		}


	}

	public abstract class ViewModel
	{
		public abstract void Commit();

		public abstract void Close();
	}
}
