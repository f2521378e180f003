/*
 * Builds the About screen's content. The constructor fills an observable list with nine
 * title/value pairs read from AssemblyInfoDetail, in display order, and the page binds to
 * LstAbout. It derives directly from BindableObject and uses its OnPropertyChanged.
 */
using NLog;
using System;
using System.Collections.ObjectModel;
using CalbeVio.Helper;
using CalbeVio.Models;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.Menu
{
    public class AboutPageViewModel : BindableObject
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private ObservableCollection<AboutDetail> _lstAbout = new ObservableCollection<AboutDetail>();
        public AboutPageViewModel()
        {
            // If reading any AssemblyInfoDetail value throws, the error is logged and the list
            // keeps only the entries added before it, so the page still opens.
            try
            {
                LstAbout.Add(new AboutDetail() { Title = "Title", Value = AssemblyInfoDetail.Title });
                LstAbout.Add(new AboutDetail() { Title = "Product", Value = AssemblyInfoDetail.Product });
                LstAbout.Add(new AboutDetail() { Title = "Description", Value = AssemblyInfoDetail.Description });
                LstAbout.Add(new AboutDetail() { Title = "Version Info", Value = AssemblyInfoDetail.InformationalVersion });
                LstAbout.Add(new AboutDetail() { Title = "Version", Value = AssemblyInfoDetail.VersionFull });
                LstAbout.Add(new AboutDetail() { Title = "Build Date", Value = AssemblyInfoDetail.BuildDate });
                LstAbout.Add(new AboutDetail() { Title = "Company", Value = AssemblyInfoDetail.Company });
                LstAbout.Add(new AboutDetail() { Title = "Trademark", Value = AssemblyInfoDetail.Trademark });
                LstAbout.Add(new AboutDetail() { Title = "Copyright", Value = AssemblyInfoDetail.Copyright });

            }
            catch (Exception e)
            {
                 Logger.Error(e);
            }

        }

        public ObservableCollection<AboutDetail> LstAbout
        {
            get { return _lstAbout; }
            set
            {
                // Reference comparison of the collections: replacing the whole collection
                // notifies, while an Add on the existing collection is reported by the collection
                // itself.
                if (Equals(LstAbout, value))
                {
                    return;
                }

                _lstAbout = value;
                OnPropertyChanged();
            }
        }
    }
}
