/*
 * Fetches the activation status on a background thread and delivers it to a callback on the owning
 * form's UI thread, and prepares a per-user folder for the license file. On first creation that
 * folder gets a copy of license.correct from the assembly's directory.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using License.Client;

namespace ImageStation
{
	public class LicenseHelper
	{
		public static void UpdateLicenseInfo(Form ownerForm, Action<CorrectLicense> postAction)
		{
			Thread licenseGetterThread = null;

			licenseGetterThread = new Thread(() =>
			{
				CorrectLicense license = null;

				try
				{
					//Get License changes
					var pa = new ProductActivator();
					license = pa.GetActivationStatus();
				}
				catch (ThreadAbortException)
				{
				}
				catch (System.Exception ex)
				{
					LoggerHelper.WriteException(ex);
				}
				finally
				{
					// Runs the callback only while the form has a live handle; BeginInvoke
					// marshals it to the UI thread, passing a null license if the fetch failed.
					if(ownerForm.IsHandleCreated && !ownerForm.IsDisposed && !ownerForm.Disposing && postAction != null)
					{
						ownerForm.BeginInvoke(postAction, license);
					}
					licenseGetterThread = null;
				}
			}) { IsBackground = true };

			// Aborts a fetch still running when the form closes; the finally block clears the
			// shared variable so a finished thread is skipped.
			ownerForm.FormClosing += (s, e) => {
				if(licenseGetterThread != null)
				{
					licenseGetterThread.Abort();
					licenseGetterThread = null;
				}
			};

			licenseGetterThread.Start();
		}

		public static void PrepareLicenseFileFolder()
		{
			var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

			if(!Directory.Exists(localAppData))
			{
				return;
			}

			string licenseFolder = System.IO.Path.Combine(localAppData, "Image_Station_BelmeRel");

			if(!Directory.Exists(licenseFolder))
			{
				try
				{
					Directory.CreateDirectory(licenseFolder);

					var directoryName = new FileInfo(typeof(LicenseHelper).Assembly.Location).DirectoryName;

					if(Directory.Exists(directoryName))
					{
						var fromPath = System.IO.Path.Combine(directoryName, "license.correct");
						if(File.Exists(fromPath))
						{
							File.Copy(fromPath, System.IO.Path.Combine(licenseFolder, "license.correct"), true);
						}
					}
				}
				catch
				{
					licenseFolder = null;
				}
			}

			ActivatorSetting.Directory = licenseFolder;
		}
	}
}
