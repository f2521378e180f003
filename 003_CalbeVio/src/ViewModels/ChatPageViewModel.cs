/*
 * Drives a single text-message thread screen: it merges messages from the device database
 * (InitLoading) and from the Braveto API (RefreshData) into Items, downloads MMS pictures into a
 * shared images folder, and sends new texts behind a temporary placeholder row. Items is the bound
 * list, new rows go in at index 0, and LstAllChat mirrors the database rows so each save can tell
 * an insert from an update. A picture download runs ImageDownloader, then DownloadFileAsync, then
 * MultipleImageDownloadAsync, then CheckIfExistAsync, which marks each message's pictures as
 * present or pending and saves it. Several methods share the directory, urlsource and urlname
 * fields, so directory must be set by ImageDownloader or CheckIfExistAsync before InitLoading or
 * SharePreview build paths. Listen must be called with true for the page to react to
 * MessagingCenter refresh, public-number and sign-out broadcasts.
 */
using MvvmHelpers;
using Plugin.DeviceInfo;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeVio.Helper;
using static CalbeVio.Helper.AppAudio;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Interfaces;
using CalbeVio.Models;
using CalbeVio.ViewModels.Base;
using CalbeVio.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CalbeVio.ViewModels.TextMessage
{
    /// <summary>
    /// Each instance keeps one thread's state: the current smsMessageThread, the last fetched
    /// smsMessages batch and the ID to fetch from next. Collection properties with private setters
    /// replace the whole instance, so bindings get a PropertyChanged for the new object.
    /// </summary>
    public class ChatPageViewModel : ViewModelBase
    {
        static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private SemaphoreSlim oSemaphoreSlimFileDownload = new SemaphoreSlim(1, 1);
        /// <summary>
        /// The thread being shown; RefreshData, InitLoading and the Listen broadcast can replace
        /// it, and DestinationNumber, CallerName, CallerNameSaveTapped and SendTapped read its
        /// numbers. Volatile, so each read sees the latest reference written from any thread.
        /// </summary>
        public volatile smsMessageThread smsMessageThread;
        /// <summary>
        /// Last batch returned by the API. RefreshData fetches only while this is null or empty,
        /// and Clear resets it to null to force a new fetch.
        /// </summary>
        public smsMessage[] smsMessages;
        private string publicNumber;
        private string destinationNumber;
        private string callerName;
        private GridLength mMSPreviewHeightAndWidth;
        private string directory;
        private string thumbdirectory;
        /// <summary>
        /// Size in bytes of both the read buffer in MultipleImageDownloadAsync and the FileStream
        /// buffer in OpenStream.
        /// </summary>
        int bufferSize = 4095;

        /// <summary>
        /// Outgoing messages added by SendTapped while they are being sent; after its next fetch
        /// RefreshData removes each of them from Items and then empties this list.
        /// </summary>
        ObservableCollection<smsMessage> _osmsMessageTempChat = new ObservableCollection<smsMessage>();
        /// <summary>
        /// Pictures shown by FilePreview; ImageDownloader rebuilds this from the image files in
        /// directory each time it opens the preview.
        /// </summary>
        ObservableCollection<PreviewItem> _PreviewItems = new ObservableCollection<PreviewItem>();
        /// <summary>
        /// Links of a multi-picture message whose expected local file was found; ImageDownloader
        /// compares its count with the number of image links to choose between previewing and
        /// downloading.
        /// </summary>
        ObservableCollection<string> _FileExistItems = new ObservableCollection<string>();
        /// <summary>
        /// The bound message list. New entries go in at index 0, from AddTemp, InitLoading and
        /// RefreshData; RemoveTemp and RefreshData take entries out.
        /// </summary>
        ObservableCollection<smsMessage> _Items = new ObservableCollection<smsMessage>();
        /// <summary>
        /// Messages that RefreshData adds to its working set on each pass, so their flags and
        /// placement are checked again.
        /// </summary>
        ObservableCollection<smsMessage> _ItemOnDownload = new ObservableCollection<smsMessage>();
        /// <summary>
        /// This thread's rows from the database, filled by InitLoading; RefreshData removes the
        /// rows whose messageId is not in its working set.
        /// </summary>
        ObservableCollection<smsMessage> _ItemStored = new ObservableCollection<smsMessage>();
        /// <summary>
        /// ID passed to GetThread as the point to fetch from. It is zero after Clear; InitLoading
        /// sets it to the last stored message and RefreshData to the last new message it found.
        /// When it is nonzero, a fetch also inserts a "Loading..." row.
        /// </summary>
        public int LastMessageId;
        /// <summary>
        /// Copy of every chat row in the database, reloaded by InitLoading and the delete methods.
        /// RefreshData and CheckIfExistAsync test messageId membership here to tell
        /// SaveChatItemAsync whether the row already exists, and CheckIfExistAsync adds new rows so
        /// a second save becomes an update.
        /// </summary>
        private ObservableCollection<smsMessage> _lstAllChat = new ObservableCollection<smsMessage>();
        /// <summary>
        /// Thread ID worked out by RefreshData; ChatDelete deletes the stored rows that carry it.
        /// </summary>
        int threadId;
        public ObservableCollection<smsMessage> osmsMessageTempChat
        {
            get { return _osmsMessageTempChat; }
            private set
            {
                if (Equals(osmsMessageTempChat, value))
                    return;
                _osmsMessageTempChat = value;
                OnPropertyChanged(nameof(osmsMessageTempChat));
            }
        }
        public ObservableCollection<PreviewItem> PreviewItems
        {
            get { return _PreviewItems; }
            private set
            {
                if (Equals(PreviewItems, value))
                    return;
                _PreviewItems = value;
                OnPropertyChanged(nameof(PreviewItems));
            }
        }
        public ObservableCollection<string> FileExistItems
        {
            get { return _FileExistItems; }
            private set
            {
                if (Equals(FileExistItems, value))
                    return;
                _FileExistItems = value;
                OnPropertyChanged(nameof(FileExistItems));
            }
        }
        public ObservableCollection<smsMessage> Items
        {
            get { return _Items; }
            private set
            {
                if (Equals(Items, value))
                    return;
                _Items = value;
                OnPropertyChanged(nameof(Items));
            }
        }
        public ObservableCollection<smsMessage> ItemOnDownload
        {
            get { return _ItemOnDownload; }
            private set
            {
                if (Equals(ItemOnDownload, value))
                    return;
                _ItemOnDownload = value;
                OnPropertyChanged(nameof(ItemOnDownload));
            }
        }
        public ObservableCollection<smsMessage> ItemStored
        {
            get { return _ItemStored; }
            private set
            {
                if (Equals(ItemStored, value))
                    return;
                _ItemStored = value;
                OnPropertyChanged(nameof(ItemStored));
            }
        }
        public ObservableCollection<smsMessage> LstAllChat
        {
            get { return this._lstAllChat; }
            set
            {
                if (Equals(LstAllChat, value))
                    return;
                _lstAllChat = value;
                OnPropertyChanged(nameof(LstAllChat));
            }
        }
        /// <summary>
        /// Full URL of the message last opened by ImageDownloader (URL_MMS_Root plus its mmsLinks);
        /// SharePreview builds a Uri from it, so it must be set before sharing.
        /// </summary>
        public string someurl;
        /// <summary>
        /// One client for all GET requests of DownloadFileAsync, created in the constructor.
        /// </summary>
        HttpClient _client;

        volatile bool carouselViewSwipe = true;
        private IView _view;
        private Command _cmdDownload;
        private INavigation _navigation;
        private ICommand _refreshDataCommand;
        private IView View
        {
            get { return _view; }
            set
            {
                if (Equals(_view, value))
                    return;
                _view = value;
                OnPropertyChanged(nameof(View));
            }
        }
        public Command CmdDownload
        {
            get { return _cmdDownload; }
            private set
            {
                if (Equals(_cmdDownload, value))
                    return;
                _cmdDownload = value;
                OnPropertyChanged(nameof(CmdDownload));
            }
        }
        public INavigation Navigation
        {
            get { return _navigation; }
            set
            {
                if (Equals(_navigation, value))
                    return;
                _navigation = value;
                OnPropertyChanged(nameof(Navigation));
            }
        }

        #region Vars
        private Command myProperty;
        private string name;
        public double rotationValue;
        /// <summary>
        /// Last response fetched by DownloadFileAsync; it is handed to MultipleImageDownloadAsync
        /// and disposed in DownloadFileAsync's finally.
        /// </summary>
        private HttpResponseMessage response;
        /// <summary>
        /// Shared path parts: ImageDownloader, DownloadFileAsync, MultipleImageDownloadAsync and
        /// CheckIfExistAsync overwrite them, and RefreshData reads the extension of whatever
        /// urlsource was built last.
        /// </summary>
        string urlname;
        string urlsource;
        string urlext;
        private double progressValue;
        private int carouselPosition;
        #endregion
        /// <summary>
        /// Builds every command and starts Init without awaiting it. The download command passes
        /// the tapped smsMessage to ImageDownloader; the refresh command ignores its int argument
        /// and refreshes with the busy indicator. Any exception during setup is logged and the
        /// object is left partly built.
        /// </summary>
        public ChatPageViewModel(IView View, INavigation navigation)
        {
            try
            {
                _client = new HttpClient();
                Navigation = navigation;
                this.View = View;
                RotationValue = AppConstants.RotationValueForSMSList;
                CmdSharePreview = new Command(this.SharePreview);
                CmdClosePreview = new Command(this.ClosePreviewAsync);
                CmdDownload = new Command<smsMessage>(async (smsMessage x) => await ImageDownloader(x));
                RefreshDataCommand = new Command<int>(async (int x) => await RefreshData(true));
                CmdCallerNameEdit = new Command(CallerNameEditTapped);
                CmdCallerNameSave = new Command(CallerNameSaveTapped);
                CmdCallerNameCancel = new Command(CallerNameCancelTapped);
                CmdSend = new Command(SendTapped);
                Init();
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
        public ICommand CmdClosePreview { get; }
        public ICommand CmdSharePreview { get; }

        #region Commands
        /// <summary>
        /// Shares one file from the images folder. The index is CarouselPosition, which
        /// ImageDownloader sets to the tapped picture's place in the preview list, applied here to
        /// Directory.GetFiles(directory); someurl and directory must already be set, and a position
        /// outside the array throws. Share.RequestAsync is started without being awaited.
        /// </summary>
        private void SharePreview(object obj)
        {
            Uri uri = new Uri(someurl);
            urlext = Path.GetFileName(uri.LocalPath);
            string UserName = Name;
            int UserNameLessThree = this.CarouselPosition;
            // Keeps only the first three characters of the user name, since Length - (Length - 3)
            // is 3; a name shorter than three characters makes Remove throw.
            UserName = UserName.Remove(UserName.Length - (UserName.Length - 3));
            string file = Path.GetFileName("VUM-" + UserName + urlext);
            string[] AllFiles = Directory.GetFiles(directory);

            int fileindex = 0;
            // Directory.GetFiles returns distinct paths, so the only match is index
            // CarouselPosition itself and fileindex ends equal to it.
            for (int i = 0; i < AllFiles.Length; i++)
            {
                if (AllFiles[i] == AllFiles[UserNameLessThree])
                    fileindex = i;
            }

            // Share single file
            var FileShare = new ShareFileRequest
            {
                Title = "Share With",
                File = new ShareFile(AllFiles[fileindex])
            };

            Share.RequestAsync(FileShare);
        }
        /// <summary>
        /// Closes the modal FilePreview page; PopModalAsync is not awaited.
        /// </summary>
        private void ClosePreviewAsync(object obj)
        {
            Navigation.PopModalAsync();
        }
        #endregion


        public Command MyProperty
        {
            get { return myProperty; }
            set
            {
                if (Equals(MyProperty, value))
                    return;
                myProperty = value;
                OnPropertyChanged(nameof(MyProperty));
            }
        }
        #region Properties

        public ICommand RefreshDataCommand
        {
            get { return _refreshDataCommand; }
            private set
            {
                if (Equals(RefreshDataCommand, value))
                    return;
                _refreshDataCommand = value;
                OnPropertyChanged(nameof(RefreshDataCommand));
            }
        }

        /// <summary>
        /// Makes the refresh command query CanExecute again; IsBusy, PublicNumber,
        /// DestinationNumber and CallerName call it after each change. RefreshDataCommand must hold
        /// a Command for the cast to succeed.
        /// </summary>
        void RefreshCanExecutes()
        {
            ((Command)RefreshDataCommand).ChangeCanExecute();
        }
        /// <summary>
        /// Backing field of IsBusy; Clear writes it directly, which skips the PropertyChanged event
        /// and the CanExecute refresh.
        /// </summary>
        volatile bool busy;
        public bool IsBusy
        {
            get { return this.busy; }
            set
            {
                if (this.busy == value)
                    return;

                this.busy = value;
                OnPropertyChanged("IsBusy");
                RefreshCanExecutes();
            }
        }
        public bool CarouselViewSwipe
        {
            get { return this.carouselViewSwipe; }
            set
            {
                if (this.carouselViewSwipe == value)
                    return;

                this.carouselViewSwipe = value;
                OnPropertyChanged("CarouselViewSwipe");
            }
        }
        /// <summary>
        /// The getter reads the signed-in user's name from App.Instance.BravetoAPI.oUser on every
        /// call; the setter only stores into name, which the getter does not read. Download file
        /// names use the first three characters of this value.
        /// </summary>
        public string Name
        {
            get { return App.Instance.BravetoAPI.oUser.userName; }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }
        public double RotationValue
        {
            get { return rotationValue; }
            set
            {
                if (rotationValue == value)
                    return;
                rotationValue = value;
                OnPropertyChanged(nameof(RotationValue));
            }
        }
        /// <summary>
        /// The setter refreshes the command's CanExecute; RefreshData writes the field directly,
        /// which raises no change event.
        /// </summary>
        public string PublicNumber
        {
            get { return this.publicNumber; }
            set
            {
                if (this.publicNumber == value)
                    return;

                this.publicNumber = value;
                OnPropertyChanged("PublicNumber");
                RefreshCanExecutes();
            }
        }
        /// <summary>
        /// The getter recomputes the value on each read: the device contact's name for the thread's
        /// destination number, else the raw number, else null when no thread is set. A value given
        /// to the setter is replaced on the next read.
        /// </summary>
        public string DestinationNumber
        {
            get
            {
                destinationNumber = DeviceContacts.GetContactFromPhoneNumber(this.smsMessageThread?.destinationNumber)?.Name ?? this.smsMessageThread?.destinationNumber;
                return this.destinationNumber; 
            }
            set
            {
                if (this.destinationNumber == value)
                    return;

                this.destinationNumber = value;
                OnPropertyChanged("DestinationNumber");
                RefreshCanExecutes();
            }
        }
        /// <summary>
        /// Read from the thread's callerIdName on each get, with an empty string when there is no
        /// thread or no name.
        /// </summary>
        public string CallerName
        {
            get
            {
                callerName = smsMessageThread?.callerIdName ?? "";
                return this.callerName;
            }
            set
            {
                if (this.callerName == value)
                    return;

                this.callerName = value;
                OnPropertyChanged("CallerName");
                RefreshCanExecutes();
            }
        }
        public GridLength MMSPreviewHeightAndWidth
        {
            get { return mMSPreviewHeightAndWidth; }
            set
            {
                if (EqualityComparer<GridLength>.Default.Equals(mMSPreviewHeightAndWidth, value))
                    return;
                mMSPreviewHeightAndWidth = value;
                OnPropertyChanged(nameof(MMSPreviewHeightAndWidth));
            }
        }

        /// <summary>
        /// Download percentage from 0 to 100, written by ReportProgress and reset to 0 when
        /// DownloadFileAsync finishes or fails.
        /// </summary>
        public double ProgressValue
        {
            get { return progressValue; }
            set
            {
                if (progressValue == value)
                    return;
                progressValue = value;
                OnPropertyChanged(nameof(ProgressValue));
            }
        }
        /// <summary>
        /// Index of the picture to show first in FilePreview; ImageDownloader sets it and
        /// SharePreview reads it.
        /// </summary>
        public int CarouselPosition
        {
            get { return carouselPosition; }
            set
            {
                if (carouselPosition == value)
                    return;
                carouselPosition = value;
                OnPropertyChanged(nameof(CarouselPosition));
            }
        }


        #endregion

        #region Clear/Init
        /// <summary>
        /// Empties the page and resets the thread state so the next RefreshData starts over: a null
        /// smsMessages forces a fetch, and LastMessageId 0 is passed to GetThread with no
        /// "Loading..." row. Nothing inside is awaited, so the whole body runs before the returned
        /// task completes.
        /// </summary>
        public async Task Clear()
        {
            try
            {
                Logger.Trace("");

                View.Clear();
                Items.Clear();

                this.publicNumber = null;
                this.destinationNumber = null;
                this.callerName = null;
                this.smsMessages = null;
                this.smsMessageThread = null;
                LastMessageId = 0;
                this.busy = false;
                this.busy = false;
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
        /// <summary>
        /// Logs a trace, yields once and returns; the constructor starts it without awaiting.
        /// </summary>
        public async Task Init()
        {
            try
            {
                Logger.Trace("");
                await Task.Yield();

            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
        #endregion
        #region ImageDownloader
        public async Task ImageDownloader(smsMessage item)
        {
            try
            {
                // Unless storage permission ends up Granted, the method returns without doing
                // anything.
                await DevicePermissions.QueryPermissions(AppStates.PermissionType.Storage);
                if (DevicePermissions.oPermissionStorage == PermissionStatus.Granted)
                {
                    directory = DependencyService.Get<IDirectory>().CreateDirectory("Braveto/Braveto Images");
                    if (!string.IsNullOrWhiteSpace(item.mmsLinks))
                    {
                        // When this message has no links, someurl keeps the value from an earlier
                        // call; its extension decides below between the preview carousel and the
                        // launcher, and for a comma-separated list it is the last link's
                        // extension.
                        someurl = URL_MMS_Root + item.mmsLinks;
                    }
                    string currentSmsFileExtension = Path.GetExtension(someurl);
                    string UserName = Name;
                    // Same three-character prefix as in SharePreview; a shorter name throws here
                    // and reaches the catch.
                    UserName = UserName.Remove(UserName.Length - (UserName.Length - 3));
                    // Only links ending in .png, .jpg, .svg, .gif or .jpeg count, so a message
                    // with no such link returns at once. A null mmsLinks throws on Split and
                    // reaches the catch, which resets the progress flags.
                    List<string> ListOfFiles = item.mmsLinks.Split(',').Where(i => i.EndsWith(".png") || i.EndsWith(".jpg") || i.EndsWith(".svg") || i.EndsWith(".gif") || i.EndsWith(".jpeg")).ToList();
                    if (ListOfFiles.Count() == 0)
                    {
                        return;
                    }

                    if (ListOfFiles.Count() > 1)
                    {
                        // The folder listing is taken once, and each link's expected path is
                        // looked up in it. Example: user name "abcdef" and link "x/pic.jpg" expect
                        // directory/VUM-abcpic.jpg.
                        string[] gx = Directory.GetFiles(directory);

                        FileExistItems = new ObservableCollection<string>();

                        foreach (var murl in ListOfFiles)
                        {
                            Uri uri = new Uri(URL_MMS_Root + murl);
                            urlext = Path.GetFileName(uri.LocalPath);

                            urlname = Path.GetFileName("VUM-" + UserName + urlext);
                            urlsource = Path.Combine(directory, urlname);

                            for (var i = 0; i < gx.Length; i++)
                            {
                                string pp = Path.GetExtension(gx[i]);
                                if (gx[i] == urlsource)
                                {
                                    FileExistItems.Add(murl);
                                }
                            }
                        }
                        // All pictures are already stored. urlsource still holds the path built
                        // for the last link in the loop, so that is the file PreviewFile or the
                        // launcher receives.
                        if (FileExistItems.Count() == ListOfFiles.Count())
                        {
                            if(Device.RuntimePlatform== "iOS")
                            {
                                DependencyService.Get<IDirectory>().PreviewFile(directory, urlsource);
                            }
                            else
                            {
                                // The carousel opens only when someurl ends in an image extension.
                                if (currentSmsFileExtension == ".png" || currentSmsFileExtension == ".jpg" || currentSmsFileExtension == ".svg" || currentSmsFileExtension == ".gif" || currentSmsFileExtension == ".jpeg")
                                {
                                    // The carousel is built from every image file in the folder,
                                    // including those of other messages, in Directory.GetFiles
                                    // order.
                                    string[] gett = Directory.GetFiles(directory);
                                    PreviewItems = new ObservableCollection<PreviewItem>();

                                    List<string> ListOfFilesLast = (gett).Where(i => i.EndsWith(".png") || i.EndsWith(".jpg") || i.EndsWith(".svg") || i.EndsWith(".gif") || i.EndsWith(".jpeg")).ToList();
                                    for (var i = 0; i < ListOfFilesLast.Count(); i++)
                                    {
                                        string pp = Path.GetExtension(ListOfFilesLast[i]);
                                        if (pp == ".png" || pp == ".jpg" || pp == ".svg" || pp == ".gif" || pp == ".jpeg")
                                        {
                                            if (ListOfFilesLast[i] == urlsource)
                                            {
                                                // The tapped picture's index in that list becomes
                                                // the starting position; it is written through the
                                                // view model held by App.Instance.oChatPage rather
                                                // than through this instance.
                                                App.Instance.oChatPage.oChatPageViewModel.CarouselPosition = i;
                                            }
                                            // IsSVGorGIF marks .svg and .gif entries for the
                                            // preview.
                                            PreviewItems.Add(new PreviewItem { FilePath = ListOfFilesLast[i], IsSVGorGIF = pp == ".svg" || pp == ".gif" });
                                        }
                                    }
                                    await Navigation.PushModalAsync(new FilePreview());
                                }
                                else
                                {
                                    await Launcher.OpenAsync(new OpenFileRequest
                                    {
                                        File = new ReadOnlyFile(urlsource)
                                    });
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                if (Utilities.NetworkConnected())
                                {
                                    // A download already running for this item (busy, or showing
                                    // progress) makes a second tap return without starting
                                    // another.
                                    if (item.ProgressBusy || item.ProgressVisiblity)
                                    {
                                        return;
                                    }
                                    item.ProgressBusy = true;
                                    // Progress reports go to ReportProgress and so to the
                                    // page-wide ProgressValue.
                                    var progress = new Progress<double>(ReportProgress);
                                    var cts = new CancellationTokenSource();
                                    // The request covers ListOfFiles[0]; afterwards
                                    // CheckIfExistAsync marks each image link as present or
                                    // pending and saves the message.
                                    await DownloadFileAsync(URL_MMS_Root + ListOfFiles[0], progress, cts.Token, item, FileExistItems);
                                    await CheckIfExistAsync(item);

                                }
                                else
                                {
                                    Utilities.ToastMessage(AppStrings.NetworkNotConected + " Switch On to Download");
                                }
                            }
                            catch (OperationCanceledException exception)
                            {
                                Logger.Error(exception);
                            }
                        }
                    }
                    else
                    {
                        // Single-picture case: the path is built the same way, and File.Exists
                        // decides between downloading and opening.
                        Uri uri = new Uri(URL_MMS_Root + ListOfFiles[0]);
                        urlext = Path.GetFileName(uri.LocalPath);
                        urlname = Path.GetFileName("VUM-" + UserName + urlext);
                        urlsource = Path.Combine(directory, urlname);
                        if (!File.Exists(urlsource))
                        {
                            try
                            {
                                if (Utilities.NetworkConnected())
                                {
                                    if (item.ProgressBusy || item.ProgressVisiblity)
                                    {
                                        return;
                                    }
                                    item.ProgressBusy = true;
                                    var progress = new Progress<double>(ReportProgress);
                                    var cts = new CancellationTokenSource();
                                    await DownloadFileAsync(URL_MMS_Root + ListOfFiles[0], progress, cts.Token, item, FileExistItems);
                                    await CheckIfExistAsync(item);
                                }
                                else
                                {
                                    Utilities.ToastMessage(AppStrings.NetworkNotConected + "Switch On to Download");
                                }
                            }
                            catch (OperationCanceledException exception)
                            {
                                Logger.Error(exception);
                            }
                        }
                        else
                        {
                            if (Device.RuntimePlatform == "iOS")
                            {
                                DependencyService.Get<IDirectory>().PreviewFile(directory, urlsource);
                            }
                            else
                            {
                                if (currentSmsFileExtension == ".png" || currentSmsFileExtension == ".jpg" || currentSmsFileExtension == ".svg" || currentSmsFileExtension == ".gif" || currentSmsFileExtension == ".jpeg")
                                {
                                    // Same carousel build as in the multi-picture branch.
                                    string[] lfiles = Directory.GetFiles(directory);
                                    PreviewItems = new ObservableCollection<PreviewItem>();
                                    List<string> ListOfFilesLast = (lfiles).Where(i => i.EndsWith(".png") || i.EndsWith(".jpg") || i.EndsWith(".svg") || i.EndsWith(".gif") || i.EndsWith(".jpeg")).ToList();

                                    for (var i = 0; i < ListOfFilesLast.Count(); i++)
                                    {
                                        string pp = Path.GetExtension(ListOfFilesLast[i]);
                                        if (pp == ".png" || pp == ".jpg" || pp == ".svg" || pp == ".gif" || pp == ".jpeg")
                                        {
                                            if (ListOfFilesLast[i] == urlsource)
                                            {
                                                App.Instance.oChatPage.oChatPageViewModel.CarouselPosition = i;
                                            }
                                            PreviewItems.Add(new PreviewItem { FilePath = ListOfFilesLast[i], IsSVGorGIF = pp == ".svg" || pp == ".gif" });
                                        }
                                    }
                                    await Navigation.PushModalAsync(new FilePreview());
                                }
                                else
                                {
                                    await Launcher.OpenAsync(new OpenFileRequest
                                    {
                                        File = new ReadOnlyFile(urlsource)
                                    });
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including permission or path errors, clears the item's progress
                // flags and both of its progress values so it can be tapped again.
                item.ProgressBusy = false;
                item.ProgressVisiblity = false;
                item.tempprogressValue = item.ProgressValue = 0;
                Logger.Error(e);
            }
        }
        #endregion

        #region DownloadFileAsync
        /// <summary>
        /// Checks every comma-separated entry of url with a GET before writing anything. Any status
        /// other than 200 OK puts the entry in _sdlist, and then the server-error toast is shown
        /// and nothing is saved. When all succeed, the last response is passed to
        /// MultipleImageDownloadAsync to be written to disk. The finally clears ProgressBusy and
        /// ProgressValue and disposes that response whatever the outcome.
        /// </summary>
        public async Task DownloadFileAsync(string url, IProgress<double> progress, CancellationToken token, smsMessage item, ObservableCollection<string> FileExistItems)
        {

            try
            {
                List<DownloadResponse> _list = new List<DownloadResponse>();
                List<string> _sdlist = new List<string>();
                foreach (var murl in url.Split(',').ToList())
                {
                    var uri = new Uri(URL_MMS_Root + murl);
                    string urlext = Path.GetFileName(uri.LocalPath);
                    // File name rule shared with ImageDownloader: VUM- plus the first three
                    // characters of Name plus the link's file name; Remove(3) throws for a name
                    // under three characters.
                    urlname = Path.GetFileName("VUM-" + Name.Remove(3) + urlext);
                    urlsource = Path.Combine(directory, urlname);
                    var xn = new DownloadResponse();
                    xn.DirectoryName = directory;
                    xn.FileName = urlname;
                    xn.Url = murl;
                    _list.Add(xn);
                    // response is the shared field, so after the loop it holds only the last
                    // entry's response.
                    response = await _client.GetAsync(murl);
                    switch (response.StatusCode)
                    {
                        case System.Net.HttpStatusCode.OK:
                            break;
                        case System.Net.HttpStatusCode.InternalServerError:
                            _sdlist.Add(uri.ToString());
                            break;
                        case System.Net.HttpStatusCode.RequestTimeout:
                            _sdlist.Add(uri.ToString());
                            break;
                        case System.Net.HttpStatusCode.GatewayTimeout:
                            _sdlist.Add(uri.ToString());
                            break;
                        default:
                            _sdlist.Add(uri.ToString());
                            break;
                    }
                }
                // One failed entry is enough to skip saving all of them.
                if (_sdlist.Count != 0)
                {
                    ProgressValue = 0;
                    Utilities.ToastMessage(AppStrings.DownloadMessageServerError);
                }
                else
                {
                    await MultipleImageDownloadAsync(response, url, progress, token, item);
                }
            }
            catch (Exception e)
            {
                Utilities.ToastMessage(AppStrings.DownloadMessageServerError);
                ProgressValue = 0;
                Logger.Error(e);
            }
            finally
            {
                item.ProgressBusy = false;
                ProgressValue = 0;
                response?.Dispose();
            }

        }
        #endregion

        #region MultipleImageDownloadAsync
        /// <summary>
        /// Writes a fetched body into the images folder. For each comma-separated entry it builds
        /// the same VUM- path and copies the response's content stream into a new FileStream in
        /// bufferSize chunks, checking the token before each read. While bytes arrive it sets
        /// ProgressVisiblity so the item shows progress; end of stream and the finally blocks clear
        /// both flags.
        /// </summary>
        private async Task MultipleImageDownloadAsync(HttpResponseMessage response, string url, IProgress<double> progress, CancellationToken token, smsMessage item)
        {
            try
            {
                foreach (var murl in url.Split(',').ToList())
                {
                    var uri = new Uri(URL_MMS_Root + murl);
                    string urlext = Path.GetFileName(uri.LocalPath);
                    urlname = Path.GetFileName("VUM-" + Name.Remove(3) + urlext);
                    urlsource = Path.Combine(directory, urlname);
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    {
                        // OpenStream opens the target without sharing, so another open of the same
                        // path fails until this stream is closed.
                        var fileStream = OpenStream(urlsource);
                        try
                        {
                            var totalRead = 0L;
                            // Content-Length, or 0 when the server omits it; progress is reported
                            // only when it is known. Example: after 2048 of 8192 bytes the report
                            // is 2048 / 8192 * 100 = 25.
                            var totalReads = response.Content.Headers.ContentLength ?? 0L;
                            var isMoreToRead = true;
                            var buffer = new byte[bufferSize];
                            var read = 0;
                            while (isMoreToRead)
                            {
                                // Cancellation is checked before each read and surfaces as
                                // OperationCanceledException, which DownloadFileAsync's catch
                                // turns into the server-error toast.
                                if (token.IsCancellationRequested)
                                {
                                    throw new OperationCanceledException("Operation Cancelled");
                                }
                                read = await stream.ReadAsync(buffer, 0, buffer.Length);
                                // A zero-byte read means the end of the stream.
                                if (read == 0)
                                {

                                    item.ProgressBusy = false;
                                    item.ProgressVisiblity = false;
                                    isMoreToRead = false;
                                }
                                else
                                {
                                    await fileStream.WriteAsync(buffer, 0, read);
                                    totalRead += read;
                                    if (totalReads > 0L && progress != null)
                                        progress.Report((totalRead * 1d) / (totalReads * 1d) * 100);

                                    item.ProgressBusy = false;
                                    item.ProgressVisiblity = true;
                                }
                            }
                            // Flush before closing so buffered bytes reach the file.
                            await fileStream.FlushAsync();

                            // This assignment changes only the parameter, not the class field;
                            // DownloadFileAsync still disposes the field afterwards.
                            response = null;
                            stream.Close();
                            stream.Dispose();
                            fileStream.Close();
                            fileStream.Dispose();
                            GC.Collect();
                        }
                        finally
                        {
                            // The finally closes both streams and clears the flags even when a
                            // read or write throws.
                            fileStream.Close();
                            fileStream.Dispose();
                            item.ProgressBusy = false;
                            item.ProgressVisiblity = false;
                            stream.Flush();
                            stream.Close();
                            stream.Dispose();
                        }

                    }

                }
            }
            finally
            {
                item.ProgressBusy = false;
                item.ProgressVisiblity = false;
            }
        }
        #endregion

        /// <summary>
        /// Opens path for writing with no sharing, creating the file when it is missing;
        /// FileMode.OpenOrCreate opens an existing file instead of failing.
        /// </summary>
        private Stream OpenStream(string path)
        {
            return new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None, bufferSize);
        }


        /// <summary>
        /// Target of the Progress&lt;double&gt; created in ImageDownloader; Progress&lt;T&gt; posts
        /// each report to the synchronization context it was created on.
        /// </summary>
        internal void ReportProgress(double value)
        {
            this.ProgressValue = value;
        }

        #region Listen
        /// <summary>
        /// With true, a public-number change or sign-out clears the page, and a
        /// RefreshRecentMessageActivityDetails broadcast reloads it with the thread it carries and
        /// no busy indicator. With false the same three subscriptions are removed; they are keyed
        /// on this instance, so other subscribers are not affected.
        /// </summary>
        public void Listen(bool Enable)
        {
            try
            {
                Logger.Trace("Enable: " + Enable);

                if (Enable)
                {
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.ActivePublicNumberChanged.ToString(), async (x) => await Clear());

                    MessagingCenter.Subscribe<AppStates, smsMessageThread>(this, AppStates.Commands.RefreshRecentMessageActivityDetails.ToString(), async (x, mt) => await RefreshData(false, mt));

                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString(), async (x) => await Clear());
                }
                else
                {
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.ActivePublicNumberChanged.ToString());
                    MessagingCenter.Unsubscribe<AppStates, smsMessageThread>(this, AppStates.Commands.RefreshRecentMessageActivityDetails.ToString());
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString());
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
        #endregion
        #region RemoveTemp
        /// <summary>
        /// Takes outgoing placeholders out of Items. Given a message, it removes that exact object.
        /// Without one, it checks only the first ten positions, where AddTemp inserts, and drops
        /// each entry whose messageId is Int32.MaxValue, the ID SendTapped gives placeholders. It
        /// walks backwards so a removal does not shift an index still to be checked; with 4 items
        /// it checks 3, 2, 1, 0.
        /// </summary>
        public void RemoveTemp(smsMessage osmsMessage = null)
        {
            try
            {
                Logger.Trace("");
                if (osmsMessage != null)
                {
                    Items.Remove(osmsMessage);
                    return;
                }
                for (int i = Math.Min(Items.Count, 10) - 1; i >= 0; i--)
                {
                    if (Items[i].messageId == Int32.MaxValue)
                        Items.RemoveAt(i);
                }


            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
        #endregion

        #region Load
        /// <summary>
        /// Merges the API's messages for the current thread into Items and the database. It fetches
        /// only while smsMessages is empty, then treats as new every fetched message whose
        /// messageId is not yet in Items: each is checked for stored files, saved, and inserted at
        /// index 0 unless it has no date, in which case it is removed. Thread fields and
        /// LastMessageId are updated from the result, and ItemStored keeps only rows in the working
        /// set. CallerName is filled by the compiler with the calling member's name for the trace
        /// log.
        /// </summary>
        public async Task RefreshData(bool ShowIsBusy = true, smsMessageThread insmsMessageThread = null, [CallerMemberName] string CallerName = "")
        {
            try
            {
                Logger.Trace("CallerName:" + CallerName);
                // A thread passed in through the Listen broadcast replaces the current one before
                // fetching.
                if (insmsMessageThread != null)
                    smsMessageThread = insmsMessageThread;

                if (smsMessages == null || smsMessages.Length == 0)
                {

                    // WhenAll wraps the single GetThread task, so foo is a one-element array
                    // holding its result.
                    var foo = await Task.WhenAll(App.Instance.BravetoAPI.GetThread(LastMessageId, smsMessageThread?.lookupKey));



                    smsMessages = foo[0].ToArray();
                    // Once the server list is in, the temporary outgoing rows are dropped from
                    // Items.
                    foreach (var osmsMessageTemp in osmsMessageTempChat)
                        RemoveTemp(osmsMessageTemp);
                    osmsMessageTempChat.Clear();

                    // Fetching from a nonzero ID adds a "Loading..." row with messageId
                    // Int32.MaxValue - 1 at index 0, copying Items[0].threadId, so Items must not
                    // be empty here or the indexer throws.
                    if (LastMessageId != 0)
                        Items.Insert(0, new smsMessage() { threadId = Items[0].threadId, messageDate = "Loading...", messageId = int.MaxValue - 1 });

                    // An empty result turns the busy indicator off for this pass.
                    if (smsMessages == null || smsMessages.Length == 0)
                        ShowIsBusy = false;
                }

                if (ShowIsBusy == true)
                    IsBusy = true;


                // Enumerable.Reverse is deferred, so every later use of itemsReverse re-reads
                // Items as it is at that moment, including rows inserted below.
                var itemsReverse = Items.Reverse();

                var chatsToRemove = new List<smsMessage>();
                if (smsMessages != null && smsMessages.Length > 0)
                {
                    // chatsToRemove collects the fetched messages whose messageId matches no row
                    // in Items.
                    chatsToRemove = smsMessages.Where(x => !itemsReverse.Any(y => y.messageId == x.messageId)).ToList();
                }

                if (chatsToRemove != null && chatsToRemove.Count > 0)
                {
                    foreach (var osmsMessage in chatsToRemove)
                    {
                        // CheckIfExistAsync sets each message's picture flags and saves messages
                        // that have links; the second save uses IsExist from LstAllChat to choose
                        // insert or update.
                        await CheckIfExistAsync(osmsMessage);
                        var IsExist = LstAllChat.Any(i => i.messageId.Equals(osmsMessage.messageId));
                        await Task.WhenAll(App.Instance.AppDatabase.SaveChatItemAsync(osmsMessage, IsExist));
                    }
                }

                // The thread ID comes from the last row of Items, else from the passed thread,
                // else 0; ChatDelete uses it.
                threadId = itemsReverse.FirstOrDefault()?.threadId ?? (insmsMessageThread?.threadId ?? 0);
                publicNumber = smsMessageThread?.publicNumber;
                destinationNumber = CalbeVio.Helper.DeviceContacts.GetContactFromPhoneNumber(smsMessageThread?.destinationNumber)?.Name ?? smsMessageThread?.destinationNumber;
                callerName = smsMessageThread?.callerIdName;
                // LastMessageId advances to the last new message, or stays as it was when there
                // are none.
                LastMessageId = chatsToRemove.LastOrDefault()?.messageId ?? LastMessageId;



                for (var i = 0; i < chatsToRemove.Count; i++)
                {
                    // A new message without messageDate is removed rather than shown; each other
                    // one not already present is flagged DownloadPlaceholder and inserted at index
                    // 0 in list order, so the last one processed ends up first.
                    if (chatsToRemove[i].messageDate == null)
                        _ = Items.Remove(chatsToRemove[i]);
                    else if (!Items.Any(a => a.messageId == chatsToRemove[i].messageId))
                    {
                        if (chatsToRemove[i].messageDate != null)
                        {
                            if (chatsToRemove[i].DownloadPlaceholder == false)
                            {
                                chatsToRemove[i].DownloadPlaceholder = true;
                            }
                        }
                        Items.Insert(0, chatsToRemove[i]);
                    }
                }

                // Rows waiting in ItemOnDownload join the working set so the checks below cover
                // them too.
                for (var i = 0; i < ItemOnDownload.Count; i++)
                    if (!chatsToRemove.Any(a => a.messageId == ItemOnDownload[i].messageId))
                        chatsToRemove.Add(ItemOnDownload[i]);

                foreach (var message in chatsToRemove)
                {
                    // The extension tested comes from the shared urlsource field, the path most
                    // recently built by ImageDownloader, the download methods or
                    // CheckIfExistAsync.
                    var urlextfile = Path.GetExtension(urlsource);

                    if (message.mmsLinks != null && urlextfile != ".png" && urlextfile != ".jpg" && urlextfile != ".gif" && urlextfile != ".svg" && urlextfile != ".jpeg" && urlextfile != ".mp4" && urlextfile != ".mp3")
                    {
                        foreach (var murl in message.mmsLinks.Split(',').ToList())
                        {
                            var uri = new Uri(URL_MMS_Root + murl);
                            var reqName = Path.GetFileNameWithoutExtension(uri.LocalPath);
                            urlname = Path.GetFileNameWithoutExtension(uri.LocalPath);
                            string urlext = Path.GetFileName(uri.LocalPath);
                            string UserName = Name;
                            UserName = UserName.Remove(UserName.Length - (UserName.Length - 3));
                            string file = Path.GetFileName("VUM-" + UserName + urlext);
                            var sourcePath = Path.Combine(directory, file);
                        }
                    }
                    else
                    {
                        // In every other case the message shows a download placeholder.
                        if (message.DownloadPlaceholder == false)
                        {
                            message.DownloadPlaceholder = true;
                        }
                    }

                    // The IDs of Items, reversed and joined as "a, b, c", must appear as a
                    // substring of the fetched IDs joined the same way; otherwise the message is
                    // removed from Items. Example: Items IDs 7, 6 give "6, 7", which is found in
                    // "5, 6, 7, 8", so the message stays.
                    switch (string.Join(", ", itemsReverse.Select(a => a.messageId.ToString())))
                    {
                        case var name1 when string.Join(", ", smsMessages.Select(a => a.messageId.ToString())).Contains(name1):
                            break;

                        default:
                            Items.Remove(message);
                            break;
                    }
                }

                // Both lists are walked from the end so RemoveAt does not shift an entry still to
                // be checked; entries whose messageId is absent from chatsToRemove are removed.
                for (var i = ItemOnDownload.Count; i > 0; i--)
                    if (!chatsToRemove.Exists(a => a.messageId == ItemOnDownload[i - 1].messageId))
                        ItemOnDownload.RemoveAt(i - 1);

                for (var i = ItemStored.Count; i > 0; i--)
                    if (!chatsToRemove.Exists(a => a.messageId == ItemStored[i - 1].messageId))
                        ItemStored.RemoveAt(i - 1);

                if (ShowIsBusy == true)
                    IsBusy = false;
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
        #endregion



        #region SmsDelete
        /// <summary>
        /// Reloads LstAllChat, then deletes from the database every stored row of the given thread,
        /// one messageId at a time; Items and the page are left as they are.
        /// </summary>
        internal async Task SmsDeleteOffline(int othreadID)
        {
            try
            {
                List<smsMessage> _messagesChats = new List<smsMessage>();
                var chats = await App.Instance.AppDatabase.GetChatItemsAsync();
                LstAllChat = new ObservableCollection<smsMessage>(chats);
                _messagesChats = LstAllChat.Where(i => i.threadId == othreadID).ToList();


                if (_messagesChats != null && _messagesChats.Count() > 0)
                {
                    foreach (var _singleItem in _messagesChats)
                    {
                        await App.Instance.AppDatabase.DeleteChatItemMasterIdAsync(_singleItem.messageId);
                    }
                }



            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        /// <summary>
        /// Same deletion for the thread ID RefreshData last set. Only when rows were found does it
        /// go back a page and broadcast RefreshRecentMessageActivity; with no rows the page stays
        /// open.
        /// </summary>
        public async Task ChatDelete()
        {
            try
            {
                List<smsMessage> _messagesChats = new List<smsMessage>();
                var chats = await App.Instance.AppDatabase.GetChatItemsAsync();
                LstAllChat = new ObservableCollection<smsMessage>(chats);
                _messagesChats = LstAllChat.Where(i => i.threadId == threadId).ToList();


                if (_messagesChats != null && _messagesChats.Count() > 0)
                {
                    foreach (var _singleItem in _messagesChats)
                    {
                        await App.Instance.AppDatabase.DeleteChatItemMasterIdAsync(_singleItem.messageId);
                    }
                    await Navigation.PopAsync(AppSettings.Animations);
                    MessagingCenter.Send<AppStates>(App.Instance.AppStates, AppStates.Commands.RefreshRecentMessageActivity.ToString());
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }


        #endregion

        #region InitLoading
        /// <summary>
        /// Fills the page from the database before any server fetch. It stores the thread, reloads
        /// LstAllChat, copies this thread's rows into ItemStored and inserts them into Items, then
        /// sets each message's picture, audio and video flags from the files in directory. With
        /// stored rows and hideLoading true it sets LastMessageId to the last stored message,
        /// starts RefreshData without waiting and clears IsBusy. When a message has links,
        /// directory must already be set, or Path.Combine throws and the catch logs it.
        /// </summary>
        internal async Task InitLoading(smsMessageThread osmsMessageThread, bool hideLoading = true)
        {
            try
            {
                Logger.Trace("");
                smsMessageThread = osmsMessageThread;

                var chats = await App.Instance.AppDatabase.GetChatItemsAsync();
                LstAllChat = new ObservableCollection<smsMessage>(chats);
                ItemStored = new ObservableCollection<smsMessage>(chats.Where(i => i.threadId == osmsMessageThread.threadId).ToList());
                // Each row goes in at index 0, so the stored order ends up reversed in Items: rows
                // A, B, C make Items start C, B, A.
                for (var i = 0; i < ItemStored.Count; i++)
                {
                    Items.Insert(0, ItemStored[i]);
                }
                foreach (smsMessage item in ItemStored)
                {
                    if (item.mmsLinks != null)
                    {
                        // For a comma-separated list this is the extension of the last link.
                        string currentSmsFileExtension = Path.GetExtension(item.mmsLinks);
                        if (currentSmsFileExtension != ".mp4")
                        {

                            var UserName = Name;
                            UserName = UserName.Remove(UserName.Length - (UserName.Length - 3));
                            // The expected path uses the file name of the whole mmsLinks value;
                            // user "abcdef" and "m/pic.png" give directory/VUM-abcpic.png.
                            var urlname = Path.Combine(directory, "VUM-" + UserName + Path.GetFileName(item.mmsLinks));


                            string[] Storefilepath = Directory.GetFiles(directory);
                            // Scans the folder until the expected file is met: a match shows the
                            // picture and clears the placeholder, each earlier non-match sets the
                            // placeholder and clears the progress flags, and the scan stops at the
                            // match. When nothing matches, the item keeps DownloadPlaceholder
                            // true; an empty folder leaves the flags unchanged.
                            for (var i = 0; i < Storefilepath.Length; i++)
                            {
                                if (Storefilepath[i] == urlname)
                                {

                                    item.ImageVisible = true;
                                    item.ImageURL = Storefilepath[i];
                                    item.DownloadPlaceholder = false;
                                }
                                else
                                {
                                    item.ImageVisible = false;
                                }
                                if (item.ImageVisible == true)
                                {
                                    break;
                                }
                                else
                                {
                                    item.DownloadPlaceholder = true;
                                    item.ProgressVisiblity = false;
                                    item.ProgressBusy = false;
                                }
                            }
                            // An .mp3 always gets AudioVisible and its link as AudioURL; when
                            // DownloadPlaceholder is false the progress flags are cleared too.
                            if (currentSmsFileExtension == ".mp3" && item.DownloadPlaceholder == false)
                            {
                                item.AudioVisible = true;
                                item.AudioURL = item.mmsLinks;
                                item.DownloadPlaceholder = false;
                                item.ProgressVisiblity = false;
                                item.ProgressBusy = false;
                            }
                            else if (currentSmsFileExtension == ".mp3")
                            {
                                item.AudioVisible = true;
                                item.AudioURL = item.mmsLinks;
                            }
                        }
                        else if (currentSmsFileExtension == ".mp4")
                        {
                            // A video ends with DownloadPlaceholder false and VideoVisible true,
                            // without any file lookup.
                            item.DownloadPlaceholder = true;
                            item.VideoVisible = true;
                            item.DownloadPlaceholder = false;
                        }

                    }
                }
                if (ItemStored.Count != 0 && hideLoading == true)
                {
                    LastMessageId = ItemStored[(ItemStored.Count - 1)].messageId;
                    // RefreshData is started but not awaited, so IsBusy is cleared while it may
                    // still be running.
                    RefreshData().ConfigureAwait(continueOnCapturedContext: true);
                    IsBusy = false;
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
        #endregion
        #region CheckStoredAndInsert
        /// <summary>
        /// Marks a message's picture links as stored or pending and saves it. Only messages with
        /// links are handled, and only with storage permission Granted; it creates or reuses the
        /// images folder and its .thumbnails subfolder and sets directory and thumbdirectory, which
        /// other methods rely on. Each image link's VUM- file is tested with File.Exists and passed
        /// to FileExist or FileNotExist. The message is then saved with an insert-or-update flag
        /// from LstAllChat and added there if it is new.
        /// </summary>
        private async Task CheckIfExistAsync(smsMessage osmsMessage)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(osmsMessage.mmsLinks))
                {
                    await DevicePermissions.QueryPermissions(AppStates.PermissionType.Storage);
                    if (DevicePermissions.oPermissionStorage == PermissionStatus.Granted)
                    {
                        // CreateDirectory returns the folder path, which both fields keep for
                        // later path building.
                        thumbdirectory = DependencyService.Get<IDirectory>().CreateDirectory("Braveto/Braveto Images/.thumbnails");
                        directory = DependencyService.Get<IDirectory>().CreateDirectory("Braveto/Braveto Images");
                        var ListOfFiles = osmsMessage.mmsLinks.Split(',').Where(i => i.EndsWith(".png") || i.EndsWith(".jpg") || i.EndsWith(".svg") || i.EndsWith(".gif") || i.EndsWith(".jpeg")).ToList();
                        if (ListOfFiles.Count() > 1)
                        {
                            foreach (var murl in ListOfFiles)
                            {
                                Uri uri = new Uri(URL_MMS_Root + murl);
                                urlname = Path.GetFileNameWithoutExtension(uri.LocalPath);
                                urlext = Path.GetFileName(uri.LocalPath);
                                string UserName = Name;
                                UserName = UserName.Remove(UserName.Length - (UserName.Length - 3));
                                string file = Path.GetFileName("VUM-" + UserName + urlext);
                                var sourcePath = Path.Combine(directory, file);
                                // Each link is tested on its own, so a message can mix stored and
                                // pending pictures; DownloadPlaceholder ends as set for the last
                                // link tested.
                                if (File.Exists(sourcePath))
                                {
                                    FileExist(urlext, osmsMessage);
                                }
                                else
                                {
                                    FileNotExist(urlext, osmsMessage);
                                }
                            }
                        }
                        else
                        {
                            // The single-link path uses ListOfFiles[0]; when no link has an image
                            // extension the indexer throws, the catch logs it, and the message is
                            // not saved.
                            Uri uri = new Uri(URL_MMS_Root + ListOfFiles[0]);
                            urlname = Path.GetFileNameWithoutExtension(uri.LocalPath);
                            urlext = Path.GetFileName(uri.LocalPath);
                            string UserName = Name;
                            UserName = UserName.Remove(UserName.Length - (UserName.Length - 3));
                            string file = Path.GetFileName("VUM-" + UserName + urlext);
                            var sourcePath = Path.Combine(directory, file);
                            if (File.Exists(sourcePath))
                            {
                                FileExist(urlext, osmsMessage);
                            }
                            else
                            {
                                FileNotExist(urlext, osmsMessage);
                            }
                        }
                        var IsExist = LstAllChat.Any(i => i.messageId.Equals(osmsMessage.messageId));
                        await App.Instance.AppDatabase.SaveChatItemAsync(osmsMessage, IsExist);
                        // Adding the message to LstAllChat makes its next save an update.
                        if (!IsExist) LstAllChat.Add(osmsMessage);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
        #endregion

        #region FileNotExist
        /// <summary>
        /// Sets the flags for an attachment not yet downloaded: each recognised type gets
        /// DownloadPlaceholder true plus its visibility flag, and audio also takes the remote link
        /// as AudioURL. Other extensions leave the message unchanged. urlext is a file name, so
        /// Path.GetExtension gives ".jpg" for "pic.jpg".
        /// </summary>
        private void FileNotExist(string urlext, smsMessage osmsMessage)
        {
            string currentSmsFileExtension = Path.GetExtension(urlext);
            if (currentSmsFileExtension == ".mp4")
            {
                osmsMessage.DownloadPlaceholder = true;
                osmsMessage.VideoVisible = true;
            }
            else if (currentSmsFileExtension == ".mp3")
            {
                osmsMessage.AudioURL = osmsMessage.mmsLinks;
                osmsMessage.DownloadPlaceholder = true;
                osmsMessage.AudioVisible = true;
            }
            else if (currentSmsFileExtension == ".png" || currentSmsFileExtension == ".jpg" || currentSmsFileExtension == ".gif" || currentSmsFileExtension == ".svg" || currentSmsFileExtension == ".jpeg")
            {
                osmsMessage.DownloadPlaceholder = true;
                osmsMessage.ImageVisible = true;
            }
        }
        #endregion
        #region FileExist
        /// <summary>
        /// Sets the flags for an attachment present on disk and clears DownloadPlaceholder. Audio
        /// points AudioURL at the local file. PNG and JPEG point ImageURL at a thumbnail path in
        /// thumbdirectory and append it to MultiImagePath as a comma-separated list, so a
        /// three-picture message ends with three paths there and ImageURL on the last one. GIF and
        /// SVG only get ImageVisible.
        /// </summary>
        private void FileExist(string urlext, smsMessage osmsMessage)
        {
            string UserName = Name;
            string currentSmsFileExtension = Path.GetExtension(urlext);
            UserName = UserName.Remove(UserName.Length - (UserName.Length - 3));
            string file = Path.GetFileName("VUM-" + UserName + urlext);
            string sourcePath = Path.Combine(directory, file);
            if (currentSmsFileExtension == ".mp4")
            {
                osmsMessage.DownloadPlaceholder = false;
                osmsMessage.VideoVisible = true;
            }
            else if (currentSmsFileExtension == ".mp3")
            {
                osmsMessage.AudioURL = sourcePath;
                osmsMessage.DownloadPlaceholder = false;
                osmsMessage.AudioVisible = true;
            }
            else if (currentSmsFileExtension == ".png" || currentSmsFileExtension == ".jpg" || currentSmsFileExtension == ".jpeg")
            {
                // The thumbnail name uses the prefix VUM_Thumbnail- instead of VUM-, for example
                // VUM_Thumbnail-abcpic.jpg.
                string file2 = Path.GetFileName("VUM_Thumbnail-" + UserName + urlext);
                string sourcePath2 = Path.Combine(thumbdirectory, file2);

                if (!string.IsNullOrEmpty(osmsMessage.MultiImagePath))
                {
                    osmsMessage.MultiImagePath = osmsMessage.MultiImagePath + "," + sourcePath2;
                }
                else
                {
                    // Appending to an empty or null string yields just sourcePath2, so the list
                    // has no leading comma.
                    osmsMessage.MultiImagePath += sourcePath2;
                }


                osmsMessage.ImageURL = sourcePath2;
                osmsMessage.DownloadPlaceholder = false;
                osmsMessage.ImageVisible = true;
            }
            else if (currentSmsFileExtension == ".gif" || currentSmsFileExtension == ".svg")
            {
                osmsMessage.DownloadPlaceholder = false;
                osmsMessage.ImageVisible = true;
            }
        }
        #endregion

        #region ContactParser
        /// <summary>
        /// A contact card received in a thread, as IContactHelper hands it to the device's contacts.
        /// The keys of PhoneNumber, TotalEmails and LstUrls are the platform's type codes.
        /// </summary>
        public class ContactParser
        {
            public string ContactName { get; set; }
            public List<KeyValuePair<int, string>> PhoneNumber { get; set; } = new List<KeyValuePair<int, string>>();
            public List<KeyValuePair<int, string>> TotalEmails { get; set; } = new List<KeyValuePair<int, string>>();
            public byte[] PhototoBytes { get; set; }
            public List<ContactAddress> LstAddresses { get; set; } = new List<ContactAddress>();
            public string Org { get; set; }
            public string Title { get; set; }
            public string Birthday { get; set; }
            public string Note { get; set; }
            public List<KeyValuePair<int, string>> LstUrls { get; set; } = new List<KeyValuePair<int, string>>();
        }

        public class ContactAddress
        {
            public string po { get; set; }
            public string ext { get; set; }
            public string street { get; set; }
            public string locality { get; set; }
            public string region { get; set; }
            public string postcode { get; set; }
            public string country { get; set; }
        }
        #endregion

        #region PreviewItem
        /// <summary>
        /// A downloaded picture shown in FilePreview's carousel.
        /// </summary>
        public class PreviewItem : BindableObject
        {
            private bool isSVGorGIF;

            /// <summary>
            /// Full path of a picture in the images folder, as returned by Directory.GetFiles.
            /// </summary>
            public string FilePath { get; set; }

            public bool IsSVGorGIF
            {
                get { return isSVGorGIF; }
                set
                {
                    if (isSVGorGIF == value)
                        return;
                    isSVGorGIF = value;
                    OnPropertyChanged(nameof(IsSVGorGIF));
                }
            }

            /// <summary>
            /// Decided by FilePath's extension, .mp4 or .mp3; a null FilePath gives false.
            /// </summary>
            public bool IsPlayable
            {
                get { return Path.GetExtension(FilePath) == ".mp4" || Path.GetExtension(FilePath) == ".mp3"; }
            }
        }
        #endregion

        #region Vars
        private string callerIDName;
        /// <summary>
        /// Copy of CallerIDName taken when editing starts; Cancel restores it and Save compares
        /// against it.
        /// </summary>
        public string TempCallerID;
        private bool isCallerNameEditable;
        private string textMessage;
        private string textCounter = "0 of 300";
        private bool isSendEnabled;
        #endregion

        #region Properties
        /// <summary>
        /// Text of the caller-name editor; Save compares it with TempCallerID and Cancel overwrites
        /// it.
        /// </summary>
        public string CallerIDName
        {
            get { return callerIDName; }
            set
            {
                if (callerIDName == value)
                    return;
                callerIDName = value;
                OnPropertyChanged(nameof(CallerIDName));
            }
        }

        public bool IsCallerNameEditable
        {
            get { return isCallerNameEditable; }
            set
            {
                if (isCallerNameEditable == value)
                    return;
                isCallerNameEditable = value;
                OnPropertyChanged(nameof(IsCallerNameEditable));
            }
        }

        /// <summary>
        /// Row of the caller-name editor in the title view: the middle one of the iOS grid's three rows.
        /// </summary>
        public int CallerIDEditorRowValue
        {
            get { return Device.RuntimePlatform == Device.iOS ? 1 : 0; }
        }

        /// <summary>
        /// Setting the text enables Send when it is non-empty, raises PropertyChanged and then
        /// calls EditorTextChanged, which may set TextMessage again to a trimmed value; that nested
        /// call runs this setter once more before the outer call finishes.
        /// </summary>
        public string TextMessage
        {
            get { return textMessage; }
            set
            {
                if (textMessage == value)
                    return;
                IsSendEnabled = !string.IsNullOrEmpty(value);
                textMessage = value;
                OnPropertyChanged(nameof(TextMessage));
                EditorTextChanged();
            }
        }

        public string TextCounter
        {
            get { return textCounter; }
            set
            {
                if (textCounter == value)
                    return;
                textCounter = value;
                OnPropertyChanged(nameof(TextCounter));
            }
        }

        public bool IsSendEnabled
        {
            get { return isSendEnabled; }
            set
            {
                if (isSendEnabled == value)
                    return;
                isSendEnabled = value;
                OnPropertyChanged(nameof(IsSendEnabled));
            }
        }

        public ICommand CmdCallerNameEdit { get; private set; }
        public ICommand CmdCallerNameSave { get; private set; }
        public ICommand CmdCallerNameCancel { get; private set; }
        public ICommand CmdSend { get; private set; }
        #endregion

        #region Caller Name
        /// <summary>
        /// Starts editing and keeps the current name so Cancel can restore it.
        /// </summary>
        private void CallerNameEditTapped(object obj)
        {
            try
            {
                TempCallerID = CallerIDName;
                IsCallerNameEditable = true;
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        /// <summary>
        /// Saves an edited caller name. An unchanged name only closes the editor; otherwise it
        /// needs a network connection, trims the name, and on a successful CallerIDUpdate stores it
        /// in both fields, closes the editor and passes it to the calls and messages view models. A
        /// failed update leaves the editor open and shows a toast. The comparison uses the
        /// untrimmed text, so added spaces alone count as a change. The finally hides the progress
        /// dialog on every path, including the early network return.
        /// </summary>
        private async void CallerNameSaveTapped(object obj)
        {
            string CallerID;
            try
            {
                if (TempCallerID != CallerIDName)
                {
                    if (!Utilities.NetworkConnected())
                    {
                        Utilities.ToastMessage(AppStrings.NetworkNotConected);
                        return;
                    }

                    CallerID = CallerIDName.Trim();
                    Utilities.ShowUserDialog("Updating...");
                    // smsMessageThread must be set; its destination number identifies whose caller
                    // ID is changed.
                    if (await App.Instance.BravetoAPI.CallerIDUpdate(smsMessageThread.destinationNumber, CallerID))
                    {
                        CallerIDName = TempCallerID = CallerID;
                        IsCallerNameEditable = false;
                        // Both other view models get the number and the new name through
                        // ActivityStatusChanged.
                        await App.Instance.oCallsPage.oCallsPageViewModel.ActivityStatusChanged(smsMessageThread.destinationNumber, CallerID);
                        await App.Instance.oMessagePage.oMessagePageViewModel.ActivityStatusChanged(smsMessageThread.destinationNumber, CallerID);
                    }
                    else
                    {
                        Utilities.ToastMessage("Something went wrong. Please try again...");
                    }
                }
                else
                {
                    IsCallerNameEditable = false;
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
            finally
            {
                Utilities.HideUserDialog();
            }
        }

        /// <summary>
        /// Restores the name captured by CallerNameEditTapped and closes the editor.
        /// </summary>
        private void CallerNameCancelTapped(object obj)
        {
            try
            {
                CallerIDName = TempCallerID;
                IsCallerNameEditable = false;
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
        #endregion

        #region AddTemp
        /// <summary>
        /// Shows a text being sent at the newest end of the list until the thread is loaded again
        /// (RemoveTemp takes it out then, or when sending fails).
        /// </summary>
        public void AddTemp(smsMessage osmsMessage)
        {
            try
            {
                Logger.Trace("");
                // Index 0 is where RemoveTemp's ten-row scan looks for placeholders.
                Items.Insert(0, osmsMessage);
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
        #endregion

        #region Send
        /// <summary>
        /// Sends TextMessage from the thread's public number. The SMS refresh timer is paused
        /// first, and the finally restarts it with an 8000 ms due time and period when SMS is
        /// enabled and the app is not sleeping, on every path including the early returns. A thread
        /// whose public number is not among the user's virtual numbers asks the user to choose one,
        /// and an empty choice cancels. A placeholder row shows the message while SendSMS runs and
        /// is removed on failure, when the text goes back into the editor.
        /// </summary>
        private async void SendTapped(object obj)
        {
            bool OldBravetoThread = false;

            SMS oSMS = new SMS(Direction.Outbound);

            try
            {
                // Change(-1, -1) passes Timeout.Infinite for both values, which stops the timer
                // without disposing it.
                App.Instance.tmrRefreshSMS.Change(-1, -1);

                if (string.IsNullOrEmpty(TextMessage))
                {
                    return;
                }

                if (!App.Instance.IsConnected())
                {
                    await App.Instance.MainPage.DisplayAlert("Error", "Not connected to Internet.", "OK");
                    return;
                }

                // Both numbers pass through StripNonNumeric before the virtual-number check and
                // the send.
                oSMS.PublicNumber = Utilities.StripNonNumeric(smsMessageThread.publicNumber, false);
                oSMS.OtherPartyNumber = Utilities.StripNonNumeric(smsMessageThread.destinationNumber, true);
                oSMS.MessageText = TextMessage.Trim();

                if (!App.Instance.BravetoAPI.oVirtualNumbers.Any(x => x.number == oSMS.PublicNumber))
                {
                    // OldBravetoThread records that a number was picked here, so after a
                    // successful send the page goes back.
                    OldBravetoThread = true;
                    var DialogReturn = await App.Instance.oHomeDashBoard.ChoosePublicNumber(false);
                    if (!string.IsNullOrWhiteSpace(DialogReturn))
                    {
                        oSMS.PublicNumber_Friendly = DialogReturn;
                        oSMS.PublicNumber_NickName = DialogReturn;
                        oSMS.PublicNumber = App.Instance.BravetoAPI.GetPublicNumber(DialogReturn);
                    }
                    else
                    {
                        return;
                    }
                }

                // Clearing the editor here also resets the counter to "0 of 300" and disables Send
                // through the TextMessage setter.
                TextMessage = "";

                App.Instance.AppAudio.Play(AppSettings.OutTexttone, SoundType.TextTone);

                // messageId Int32.MaxValue marks the row as a placeholder; RemoveTemp looks for
                // that value, and RefreshData removes the rows listed in osmsMessageTempChat after
                // its next fetch.
                smsMessage osmsMessageTemp = new smsMessage
                {
                    messageId = Int32.MaxValue,
                    messageDirection = "Outbound",
                    messageDate = "Today - " + DateTime.Now.ToShortTimeString(),
                    messageText = oSMS.MessageText
                };

                AddTemp(osmsMessageTemp);
                osmsMessageTempChat.Add(osmsMessageTemp);

                if (!await App.Instance.BravetoAPI.SendSMS(oSMS.PublicNumber, oSMS.OtherPartyNumber, oSMS.MessageText))
                {
                    TextMessage = oSMS.MessageText;

                    // The error tone plays only when both players exist and neither is playing.
                    if (App.Instance.AppAudio.oURLPlayer != null && !App.Instance.AppAudio.oURLPlayer.IsPlaying &&
                        App.Instance.AppAudio.oAudioPlayer != null && !App.Instance.AppAudio.oAudioPlayer.IsPlaying)
                    {
                        App.Instance.AppAudio.Play(AppSettings.Errortone, SoundType.Default);
                    }

                    RemoveTemp(osmsMessageTemp);
                    await App.Instance.MainPage.DisplayAlert("Error", "Send failed, please try again.", "OK");
                    return;
                }

                if (OldBravetoThread)
                {
                    App.Instance.oMasterDetailedPage.SendBackButtonPressed();
                }

                // After a successful send, RefreshRecentMessageActivity is broadcast to other
                // listeners.
                MessagingCenter.Send<AppStates>(App.Instance.AppStates, AppStates.Commands.RefreshRecentMessageActivity.ToString());
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
            finally
            {
                if (AppSettings.SMSEnabled && !App.Instance.AppStates.Sleeping)
                {
                    App.Instance.tmrRefreshSMS.Change(8000, 8000);
                }
            }
        }

        /// <summary>
        /// Enforces the 300-character limit and updates TextCounter. Over 301 characters, such as a
        /// paste of 350, shows an alert and cuts the text to 300; exactly 301, as from typing one
        /// more character, is cut without an alert. The cut re-enters the TextMessage setter, so
        /// this method runs again with 300 characters before the counter is set. A null TextMessage
        /// throws on Length and the catch logs it, leaving the counter as it was.
        /// </summary>
        private void EditorTextChanged()
        {
            try
            {
                if (TextMessage.Length > 300 + 1)
                {
                    App.Instance.MainPage.DisplayAlert("", "Message trimmed, max characters is  " + 300.ToString(), "OK");
                    TextMessage = TextMessage.Substring(0, 300);
                }
                else if (TextMessage.Length == 300 + 1)
                {
                    TextMessage = TextMessage.Substring(0, 300);
                }

                TextCounter = TextMessage.Length.ToString() + " of " + 300.ToString();
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }
        #endregion
    }
}
