// Stands in for the Android head and the phone, which can't be had here: it registers the head's
// services, starts the backend stand-in unless IXRINOR_API_URL names a backend, creates the app,
// shows its pages as text and carries out the user's commands on them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using IxriNor.Helpers.Constants;
using IxriNor.Helpers.Dependency;
using IxriNor.Server;
using Microsoft.AspNetCore.Builder;
using PCLStorage;
using Rg.Plugins.Popup.Pages;
using Plugin.Geolocator;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace IxriNor.Handset
{
    /// <summary>
    /// A command the phone can't carry out, such as a tap on an element that isn't on screen.
    /// </summary>
    public class PhoneException : Exception
    {
        public PhoneException(string message) : base(message)
        {
        }
    }

    public class Phone : IDisposable
    {
        static readonly TimeSpan IdleLimit = TimeSpan.FromSeconds(60);

        readonly TextWriter output;
        readonly WebApplication server;
        Page visible, popup;

        public MainLoop Loop { get; } = new MainLoop();
        public App App { get; private set; }
        public List<string> Toasts { get; } = new List<string>();
        public List<string> Links { get; } = new List<string>();

        /// <summary>
        /// The alert or action sheet the app waits on, if any.
        /// </summary>
        public object Alert { get; private set; }

        /// <summary>
        /// True once back left the app.
        /// </summary>
        public bool Closed { get; private set; }

        public Phone(TextWriter output, TextWriter serverLog)
        {
            this.output = output;
            Device.PlatformServices = new PlatformServices(this);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<ToastMessage>(new Toast(this));
            DependencyService.RegisterSingleton<AudioService>(new Audio(output));
            DependencyService.RegisterSingleton<LocationHelpers>(new Location());
            // Alerts and action sheets are not drawn as native dialogs as the Android head does:
            // their arguments are only held in Alert until Answer sets a result, and every command
            // but answer refuses to run while one is held.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => Alert = alert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => Alert = sheet);

            var api = Environment.GetEnvironmentVariable("IXRINOR_API_URL");
            if (string.IsNullOrEmpty(api))
            {
                var data = Path.Combine(FileSystem.Current.LocalStorage.Path, "server.json");
                server = BackendServer.Start(new[] { "--urls", "http://127.0.0.1:0", "--data", data }, serverLog);
                api = server.Urls.First() + "/api/";
            }
            Globals.ApiBaseUrl = api;

            Loop.AfterEach = FollowScreen;
            Loop.Run(() =>
            {
                App = new App();
                FollowScreen();
                App.SendStart();
            });
            Loop.RunUntilIdle(() => Alert != null, IdleLimit);
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            server?.StopAsync().Wait();
        }

        internal void Opened(Uri uri)
        {
            Links.Add(uri.ToString());
            output.WriteLine("open: " + uri);
        }

        #region The screen
        /// <summary>
        /// The page on screen: the top modal page, else MainPage, and of a carousel its current page.
        /// </summary>
        public Page Page
        {
            get
            {
                var page = App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;
                return page is CarouselPage carousel ? carousel.CurrentPage : page;
            }
        }

        /// <summary>
        /// Sends Disappearing and Appearing when another page comes on screen. A popup lies over
        /// the page beneath it, which stays on screen.
        /// </summary>
        void FollowScreen()
        {
            var stack = App.MainPage.Navigation.ModalStack;
            // On Android, renderers set IsPlatformEnabled when they are created; no renderers
            // exist here, so it is set directly on each page that comes on screen.
            App.MainPage.IsPlatformEnabled = true;
            // Appearing and Disappearing are sent here by comparing the top pages after each piece
            // of work, not by Android renderers, so a page sees them only once its work on the
            // loop has finished.
            Show(ref visible, stack.LastOrDefault(page => !(page is PopupPage)) ?? App.MainPage);
            Show(ref popup, stack.LastOrDefault() as PopupPage);
        }

        static void Show(ref Page shown, Page page)
        {
            if (page == shown)
                return;
            shown?.SendDisappearing();
            shown = page;
            if (page == null)
                return;
            page.IsPlatformEnabled = true;
            page.SendAppearing();
        }

        public List<string> Screen()
        {
            var lines = new List<string> { "== " + Page.GetType().Name };
            foreach (var (element, name) in Elements())
            {
                var line = Describe(element, name);
                if (line != null)
                    lines.Add(line);
                if (element is ListView list)
                    lines.AddRange(Rows(list).Select((row, i) => $"  {i}: {row}"));
            }
            if (Alert is AlertArguments alert)
                lines.Add($"alert: {alert.Title} | {alert.Message} | {string.Join(", ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null))}");
            if (Alert is ActionSheetArguments sheet)
                lines.Add($"alert: {sheet.Title} | | {string.Join(", ", sheet.Buttons.Append(sheet.Destruction).Append(sheet.Cancel).Where(b => b != null))}");
            return lines;
        }

        /// <summary>
        /// The visible elements of the page on screen, in order, each with its x:Name or null.
        /// </summary>
        IEnumerable<(Element, string)> Elements()
        {
            var names = new Dictionary<Element, string>();
            var pending = new Stack<Element>();
            pending.Push(Page);
            while (pending.Count > 0)
            {
                var element = pending.Pop();
                if (element is VisualElement shown && !shown.IsVisible)
                    continue;
                foreach (var field in element.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                    .Where(f => f.IsDefined(typeof(System.CodeDom.Compiler.GeneratedCodeAttribute)) && typeof(Element).IsAssignableFrom(f.FieldType)))
                {
                    if (field.GetValue(element) is Element named)
                        names[named] = field.Name;
                }
                yield return (element, names.GetValueOrDefault(element));
                if (element is ListView)
                    continue;
                foreach (var child in element.LogicalChildren.Reverse())
                    pending.Push(child);
            }
        }

        static string Describe(Element element, string name)
        {
            string kind = null, text = null;
            switch (element)
            {
                case Button button: kind = "button"; text = button.Text; break;
                case Entry entry: kind = "entry"; text = $"{entry.Placeholder}: {entry.Text}"; break;
                case Picker picker: kind = "picker"; text = $"{picker.Title}: {picker.SelectedItem} [{string.Join(", ", picker.Items)}]"; break;
                case ListView _: kind = "list"; break;
                case WebView web: kind = "web"; text = Plain((web.Source as HtmlWebViewSource)?.Html); break;
                case Label label: text = label.TextType == TextType.Html ? Plain(label.Text) : label.Text; break;
                case Image image: text = (image.Source as FileImageSource)?.File ?? (image.Source as UriImageSource)?.Uri?.ToString(); break;
            }
            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                kind = kind ?? "tap";
            text = text?.Replace("\r", "").Replace("\n", " ");
            if (kind == null && string.IsNullOrEmpty(text))
                return null;
            var parts = new[] { name, kind == null || name == null ? null : $"[{kind}]", text };
            return string.Join(" ", parts.Where(p => !string.IsNullOrEmpty(p)));
        }

        static string Plain(string html) =>
            html == null ? null : Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " ")), @"\s+", " ").Trim();

        static IEnumerable<string> Rows(ListView list)
        {
            foreach (var item in list.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                var cell = (Cell)list.ItemTemplate.CreateContent();
                cell.BindingContext = item;
                var texts = new List<string>();
                var pending = new Stack<Element>();
                pending.Push(cell);
                while (pending.Count > 0)
                {
                    var element = pending.Pop();
                    if (element is Label label && !string.IsNullOrEmpty(label.Text))
                        texts.Add(label.Text);
                    foreach (var child in element.LogicalChildren.Reverse())
                        pending.Push(child);
                }
                yield return string.Join(" | ", texts);
            }
        }

        public Element Find(string name) =>
            Elements().Where(e => e.Item2 == name).Select(e => e.Item1).FirstOrDefault()
            ?? throw new PhoneException($"no {name} on screen");
        #endregion

        #region The commands
        /// <summary>
        /// Carries out one command line: tap, type, pick, select, swipe, back, answer or wait.
        /// </summary>
        public void Command(string line)
        {
            var words = line.Trim().Split(' ', 3);
            string Arg(int i) => words.Length > i ? words[i] : throw new PhoneException("usage: " + words[0] + " needs more");
            switch (words[0])
            {
                case "tap": Tap(Arg(1)); break;
                case "type": Type(Arg(1), words.Length > 2 ? words[2] : ""); break;
                case "pick": Pick(Arg(1), Arg(2)); break;
                case "select": Select(Arg(1), int.Parse(Arg(2), CultureInfo.InvariantCulture)); break;
                case "swipe": Swipe(); break;
                case "back": Back(); break;
                case "answer": Answer(line.Trim().Substring("answer".Length).Trim()); break;
                case "wait": Wait(double.Parse(Arg(1), CultureInfo.InvariantCulture)); break;
                default: throw new PhoneException("unknown command: " + words[0]);
            }
        }

        void Do(Action action)
        {
            if (Alert != null)
                throw new PhoneException("an alert waits for answer");
            Loop.Run(action);
            Loop.RunUntilIdle(() => Alert != null, IdleLimit);
        }

        /// <summary>
        /// Taps an element: a button is clicked; else the tap goes to the nearest element, itself
        /// or a parent, that has a tap recognizer.
        /// </summary>
        public void Tap(string name)
        {
            var element = Find(name);
            if (element is Button button)
            {
                Do(button.SendClicked);
                return;
            }
            var target = element;
            // The tap walks up to the nearest element or parent with a tap recognizer, where
            // Android hit testing decides which view receives a touch.
            while (target != null && !(target is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                target = target.Parent;
            if (!(target is View tappable))
                throw new PhoneException(name + " does nothing when tapped");
            Do(() =>
            {
                foreach (var tap in tappable.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    tap.SendTapped(tappable);
            });
        }

        /// <summary>
        /// Clears an entry and types the text into it a character at a time, as a keyboard does.
        /// </summary>
        public void Type(string name, string text)
        {
            if (!(Find(name) is Entry entry))
                throw new PhoneException(name + " is not an entry");
            Do(() =>
            {
                // Typing clears the entry and adds one character at a time, so TextChanged fires
                // once per character, like a keyboard rather than a single assignment.
                entry.Text = "";
                foreach (var c in text)
                    entry.Text = (entry.Text ?? "") + c;
            });
        }

        public void Pick(string name, string item)
        {
            if (!(Find(name) is Picker picker))
                throw new PhoneException(name + " is not a picker");
            var index = picker.Items.IndexOf(item);
            if (index < 0)
                throw new PhoneException($"{name} has no item {item}");
            Do(() => picker.SelectedIndex = index);
        }

        public void Select(string name, int row)
        {
            if (!(Find(name) is ListView list))
                throw new PhoneException(name + " is not a list");
            var items = list.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (row < 0 || row >= items.Count)
                throw new PhoneException($"{name} has no row {row}");
            Do(() => list.SelectedItem = items[row]);
        }

        /// <summary>
        /// Swipes a carousel on to its next page.
        /// </summary>
        public void Swipe()
        {
            var carousel = (App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage) as CarouselPage
                ?? throw new PhoneException("nothing to swipe");
            var index = carousel.Children.IndexOf(carousel.CurrentPage);
            if (index + 1 >= carousel.Children.Count)
                throw new PhoneException("no page to swipe to");
            Do(() =>
            {
                var old = carousel.CurrentPage;
                // The carousel's current page is changed without any swipe animation, and
                // Disappearing and Appearing are sent by hand, old page first, where Android's
                // carousel renderer would raise them.
                carousel.CurrentPage = carousel.Children[index + 1];
                old.SendDisappearing();
                carousel.CurrentPage.SendAppearing();
            });
        }

        /// <summary>
        /// The hardware back button: the page handles it, else the top modal page is popped, else
        /// the app is left.
        /// </summary>
        public void Back()
        {
            Do(() =>
            {
                var page = App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;
                if (page.SendBackButtonPressed())
                    return;
                if (App.MainPage.Navigation.ModalStack.Count > 0)
                    App.MainPage.Navigation.PopModalAsync();
                else
                    Closed = true;
            });
        }

        /// <summary>
        /// Answers the waiting alert or action sheet with one of its buttons.
        /// </summary>
        public void Answer(string button)
        {
            var waiting = Alert;
            Alert = null;
            if (waiting is AlertArguments alert && (button == alert.Accept || button == alert.Cancel))
                Loop.Run(() => alert.SetResult(button == alert.Accept));
            else if (waiting is ActionSheetArguments sheet && sheet.Buttons.Append(sheet.Cancel).Append(sheet.Destruction).Contains(button))
                Loop.Run(() => sheet.SetResult(button));
            else
            {
                Alert = waiting;
                throw new PhoneException("no alert with the button " + button);
            }
            Loop.RunUntilIdle(() => Alert != null, IdleLimit);
        }

        public void Wait(double seconds) => Loop.RunFor(TimeSpan.FromSeconds(seconds));
        #endregion

        #region The head's services
        class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// The Android head fills system resources with its device styles; here the dictionary
            /// is empty, so any lookup of those styles finds nothing.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class Toast : ToastMessage
        {
            readonly Phone phone;

            public Toast(Phone phone)
            {
                this.phone = phone;
            }

            public void ShowToastMessage(string message)
            {
                // No toast is drawn: the message is only recorded in Toasts and written to the
                // output.
                phone.Toasts.Add(message);
                phone.output.WriteLine("toast: " + message);
            }
        }

        class Audio : AudioService
        {
            readonly TextWriter output;

            public Audio(TextWriter output)
            {
                this.output = output;
            }

            /// <summary>
            /// No sound is played: play and pause are only written to the output.
            /// </summary>
            public void PlayAudioFile(string fileName) => output.WriteLine("audio: play " + fileName);

            public void PauseAudioFile() => output.WriteLine("audio: pause");
        }

        /// <summary>
        /// The phone's position is the setting IXRINOR_LOCATION, "latitude,longitude"; there is
        /// no fix while location is off or the setting is unset.
        /// </summary>
        class Location : LocationHelpers
        {
            public event EventHandler<ILocationEventArgs> locationObtained;

            public void GetLocation()
            {
                // Unlike a GPS, which reports fixes as they arrive, GetLocation raises
                // locationObtained at most once, synchronously, with the value of
                // IXRINOR_LOCATION, and raises nothing while location is off or the setting is
                // unset.
                var setting = Environment.GetEnvironmentVariable("IXRINOR_LOCATION");
                if (!CrossGeolocator.Current.IsGeolocationEnabled || string.IsNullOrEmpty(setting))
                    return;
                var parts = setting.Split(',');
                locationObtained?.Invoke(this, new Fix
                {
                    Latitude = double.Parse(parts[0], CultureInfo.InvariantCulture),
                    Longitude = double.Parse(parts[1], CultureInfo.InvariantCulture)
                });
            }
        }

        class Fix : ILocationEventArgs
        {
            public double Latitude { get; set; }
            public double Longitude { get; set; }
        }
        #endregion
    }
}
