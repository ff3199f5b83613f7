/*
 * Backs a purchase and product-activation child window. Its commands open the website, a mail
 * client or the purchase link on background threads, swap the current child window for a Register
 * window, and validate then activate an email and serial. The nested RegisterProduct holds the
 * bound form text and visibility flags and performs activation through the licensing library.
 * OnActiveExec drives RegisterProduct: it runs ProcessActivate on a worker task, then sets the
 * flags from the result after the await. OnFrmPurchaseLoadedExec picks which in-app panel shows,
 * depending on whether the app runs as UWP.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using MahApps.Metro.SimpleChildWindow;
using Wpf.Core;
using Wpf.MVVM.View.Dialog;
using Wpf.Utility;

namespace Wpf.MVVM.ViewModel
{
	internal class Purchase : ObservableObject
	{
		#region Class

		/// <summary>
		/// Form state for activation. Every Visibility flag starts Collapsed except ShowBtnReg, so
		/// at first only the register button shows and no error, progress or result message does.
		/// </summary>
		public class RegisterProduct : ObservableObject
		{
			#region Property

			public string Email {
				get => _email;
				set
				{
					_email = value;
					OnPropertyChanged(nameof(Email));
				}
			}

			public string Serial {
				get => _serial;
				set
				{
					_serial = value;
					OnPropertyChanged(nameof(Serial));
				}
			}

			public Visibility ShowErrEmail {
				get => _showErrEmail;
				set
				{
					_showErrEmail = value;
					OnPropertyChanged(nameof(ShowErrEmail));
				}
			}

			public Visibility ShowErrSerial {
				get => _showErrSerial;
				set
				{
					_showErrSerial = value;
					OnPropertyChanged(nameof(ShowErrSerial));
				}
			}

			public Visibility RegisterErr {
				get => _registerErr;
				set
				{
					_registerErr = value;
					OnPropertyChanged(nameof(RegisterErr));
				}
			}

			public Visibility RegisterSuccess {
				get => _registerSuccess;
				set
				{
					_registerSuccess = value;
					OnPropertyChanged(nameof(RegisterSuccess));
				}
			}

			public string MsgErrEmail {
				get => _msgErrEmail;
				set
				{
					_msgErrEmail = value;
					OnPropertyChanged(nameof(MsgErrEmail));
				}
			}

			public Visibility ShowBtnReg {
				get => _showBtnReg;
				set
				{
					_showBtnReg = value;
					OnPropertyChanged(nameof(ShowBtnReg));
				}
			}

			public Visibility ShowProgReg {
				get => _showProgReg;
				set
				{
					_showProgReg = value;
					OnPropertyChanged(nameof(ShowProgReg));
				}
			}

			public Visibility RegFail {
				get => _regFail;
				set
				{
					_regFail = value;
					OnPropertyChanged(nameof(RegFail));
				}
			}

			public string MsgFailed {
				get => _msgFailed;
				set
				{
					_msgFailed = value;
					OnPropertyChanged(nameof(MsgFailed));
				}
			}

			#endregion

			#region Private

			private string _email;
			private string _serial;
			private Visibility _showErrEmail = Visibility.Collapsed;
			private Visibility _showErrSerial = Visibility.Collapsed;
			private Visibility _registerErr = Visibility.Collapsed;
			private Visibility _registerSuccess = Visibility.Collapsed;
			private string _msgErrEmail;
			/// <summary>
			/// ShowBtnReg and ShowProgReg are switched as a pair, so the button is hidden while the
			/// progress indicator is shown during activation, and the reverse after a failure.
			/// </summary>
			private Visibility _showBtnReg = Visibility.Visible;
			private Visibility _showProgReg = Visibility.Collapsed;
			private Visibility _regFail = Visibility.Collapsed;
			private string _msgFailed;

			#endregion

			/// <summary>
			/// Activates Email and Serial through the licensing library: "" when it succeeds,
			/// else the library's reason.
			/// </summary>
			public string ProcessActivate()
			{
				// Called on a thread-pool task from OnActiveExec. It therefore only reads Email
				// and Serial and returns text rather than setting any bound flag.
				var library = LicenseManager.CreateLicensingLibrary();
				return library.Register(Email, Serial) ? string.Empty : library.AdditionalInfo;
			}
		}

		#endregion

		#region Property

		public RelayCommand<ChildWindow> ActiveCmd { get; private set; }
		public RelayCommand<ChildWindow> BuyNowCmd { get; private set; }
		public RelayCommand FrmPurchaseLoadedCmd { get; private set; }
		public RelayCommand GoToSiteCmd { get; private set; }

		public Visibility InAppOnUwp {
			get => _inAppOnUwp;
			set {
				_inAppOnUwp = value;
				OnPropertyChanged(nameof(InAppOnUwp));
			}
		}

		public Visibility InAppOnWpf {
			get => _inAppOnWpf;
			set {
				_inAppOnWpf = value;
				OnPropertyChanged(nameof(InAppOnWpf));
			}
		}

		public RelayCommand MailToCmd { get; private set; }
		public RelayCommand PurchaseCmd { get; private set; }
		public RelayCommand<ChildWindow> RegisterCmd { get; private set; }
		public RegisterProduct RegProduct { get; set; }

		#endregion

		#region Static

		public static string CallBackFrom = "PURCHASE";

		#endregion

		#region Private

		/// <summary>
		/// Captured at construction. The as cast yields null if the main window is not a
		/// MetroWindow.
		/// </summary>
		private readonly MetroWindow MetroWindow = Application.Current.MainWindow as MetroWindow;
		private Visibility _inAppOnWpf = Visibility.Collapsed;
		/// <summary>
		/// The UWP panel is the default until the loaded command runs.
		/// </summary>
		private Visibility _inAppOnUwp = Visibility.Visible;

		#endregion

		#region Method

		public Purchase()
		{
			MailToCmd = new RelayCommand(o => OnMailToExec());
			GoToSiteCmd = new RelayCommand(o => OnGoToSiteExec());
			BuyNowCmd = new RelayCommand<ChildWindow>(OnBuyNowExec);
			RegisterCmd = new RelayCommand<ChildWindow>(OnRegisterExec);
			RegProduct = new RegisterProduct();
			ActiveCmd = new RelayCommand<ChildWindow>(OnActiveExec);
			PurchaseCmd = new RelayCommand(o => OnPurchaseExec());
			FrmPurchaseLoadedCmd = new RelayCommand(o => OnFrmPurchaseLoadedExec());
		}

		/// <summary>
		/// Checks run in a fixed order: empty email, malformed email, then empty serial. Each
		/// failure shows one error, requests focus and returns, so only the first problem appears.
		/// The errors are cleared first so a retry shows no stale message.
		/// </summary>
		private async void OnActiveExec(ChildWindow w)
		{
			RegProduct.ShowErrEmail = Visibility.Collapsed;
			RegProduct.ShowErrSerial = Visibility.Collapsed;
			RegProduct.RegFail = Visibility.Collapsed;

			if(string.IsNullOrEmpty(RegProduct.Email)) {
				RegProduct.ShowErrEmail = Visibility.Visible;
				OnFocusRequested("Email");
				return;
			}

			if(!Utility.CommonFuncs.IsValidEmailAddress(RegProduct.Email)) {
				RegProduct.MsgErrEmail =
					Application.Current.FindResource("emailInvalid").ToString();
				RegProduct.ShowErrEmail = Visibility.Visible;
				OnFocusRequested("Email");
				return;
			}

			if(!string.IsNullOrEmpty(RegProduct.Serial)) {
				RegProduct.ShowProgReg = Visibility.Visible;
				RegProduct.ShowBtnReg = Visibility.Collapsed;

				// Activation runs off the UI thread so the progress indicator can render while the
				// licensing call blocks.
				var task = System.Threading.Tasks.Task<string>.Factory.StartNew(() => RegProduct.ProcessActivate());
				var s = (await task).ToString();

				// Any non-empty text counts as failure. The text is shown and the register button
				// comes back for another try.
				if(!string.IsNullOrEmpty(s)) {
					RegProduct.RegFail = Visibility.Visible;
					RegProduct.MsgFailed = s;
					RegProduct.ShowProgReg = Visibility.Collapsed;
					RegProduct.ShowBtnReg = Visibility.Visible;
					return;
				}

				RegProduct.RegisterErr = Visibility.Collapsed;
				RegProduct.RegisterSuccess = Visibility.Visible;
				// The sleep runs on its own thread so the success message stays visible for two
				// seconds without freezing the UI. Closing must go through the Dispatcher because
				// w belongs to the UI thread.
				new Thread(() =>
				{
					Thread.Sleep(2000);
					Application.Current.Dispatcher.Invoke(() => w.Close());
				}).Start();
				return;
			}

			// Reached only when the email is present and well formed but the serial is empty.
			RegProduct.ShowErrSerial = Visibility.Visible;
			OnFocusRequested("Serial");
		}

		private async void OnBuyNowExec(ChildWindow w)
		{
			// Nothing is awaited, so this runs synchronously. A null parameter makes the command
			// do nothing.
			w?.Close();
		}

		private void OnFrmPurchaseLoadedExec()
		{
			// Outside UWP the WPF panel shows and the UWP one is hidden. Otherwise the defaults
			// are restored.
			if(!Env.IsRunningAsUwp) {
				InAppOnWpf = Visibility.Visible;
				InAppOnUwp = Visibility.Collapsed;
			} else {
				InAppOnWpf = Visibility.Collapsed;
				InAppOnUwp = Visibility.Visible;
			}
		}

		private void OnGoToSiteExec()
		{
			// Process.Start runs on a separate thread so the UI thread is not held while the shell
			// opens the target.
			new Thread(() => Process.Start(Env.Website)).Start();
		}

		private void OnMailToExec()
		{
			new Thread(() => Process.Start($"mailto: {Env.EmailSupport}")).Start();
		}

		private void OnPurchaseExec()
		{
			new Thread(() => Process.Start(Env.PurchaseLink)).Start();
		}

		private void OnRegisterExec(ChildWindow w)
		{
			var mainWindow = (MetroWindow)Application.Current.MainWindow;
			// Invoke queues the call to the UI thread, which is still running this method. So w
			// closes first and Register then opens over the full main window.
			new Thread(() =>
			{
				Application.Current.Dispatcher.Invoke(async () =>
					await mainWindow.ShowChildWindowAsync(new Register(), ChildWindowManager.OverlayFillBehavior.FullWindow));
			}).Start();

			w?.Close();
		}

		#endregion
	}
}
