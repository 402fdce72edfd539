// Stand-in for the platform's Windows.UI.Xaml.Controls: the pages, their frame and the controls that
// the .xaml files use, holding their values and raising their events. No drawing and no layout.
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml.Navigation;

namespace Windows.UI.Xaml.Controls
{
    public class Panel : FrameworkElement
    {
        public IList<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class ComboBoxItem : ContentControl
    {
    }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        internal virtual void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Button : ButtonBase
    {
    }

    public class ToggleButton : ButtonBase
    {
        private bool? isChecked = false;

        public event RoutedEventHandler Checked;

        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                // Only a change to true raises an event here, and only Checked; the platform's
                // ToggleButton also has Unchecked and Indeterminate events, which this stub
                // neither declares nor raises.
                bool raise = value == true && isChecked != true;
                isChecked = value;
                if (raise)
                {
                    Checked?.Invoke(this, new RoutedEventArgs());
                }
            }
        }

        internal virtual void Toggle()
        {
            IsChecked = IsChecked != true;
        }

        internal override void OnClick()
        {
            Toggle();
            base.OnClick();
        }
    }

    public class CheckBox : ToggleButton
    {
    }

    public class RadioButton : ToggleButton
    {
        public string GroupName { get; set; }

        /// <summary>
        /// A click checks this button and unchecks the others of its group in the window.
        /// </summary>
        internal override void Toggle()
        {
            foreach (var other in TextHost.Tree(Window.Current.Content).OfType<RadioButton>())
            {
                // Buttons with no GroupName all share one group across the whole window here,
                // whereas the platform groups such buttons by their parent panel.
                if (other != this && other.GroupName == GroupName)
                {
                    other.IsChecked = false;
                }
            }
            IsChecked = true;
        }
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = "";
        public object Header { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class ComboBox : FrameworkElement
    {
        public IList<object> Items { get; } = new List<object>();
        public int SelectedIndex { get; set; } = -1;
        public object Header { get; set; }

        public object SelectedItem
        {
            // SelectedItem has no setter here, and changing SelectedIndex raises no
            // SelectionChanged, unlike the platform's ComboBox, where both exist.
            get { return SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null; }
        }
    }

    public class DatePicker : FrameworkElement
    {
        public DateTimeOffset Date { get; set; } = new DateTimeOffset(DateTime.Today);
        public object Header { get; set; }
    }

    public class Page : FrameworkElement
    {
        public Frame Frame { get; internal set; }
        public UIElement Content { get; set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(object parameter)
        {
            OnNavigatedTo(new NavigationEventArgs { Parameter = parameter });
        }
    }

    public class Frame : ContentControl
    {
        private object parameter;

        public IList<PageStackEntry> BackStack { get; } = new List<PageStackEntry>();
        public int BackStackDepth => BackStack.Count;

        public event NavigationFailedEventHandler NavigationFailed;

        public bool Navigate(Type sourcePageType)
        {
            return Navigate(sourcePageType, null);
        }

        /// <summary>
        /// Makes a new page, pushes the page it leaves onto the back stack, and hands the parameter to
        /// the new page's OnNavigatedTo. A type that is not a page raises NavigationFailed.
        /// </summary>
        public bool Navigate(Type sourcePageType, object parameter)
        {
            if (!typeof(Page).IsAssignableFrom(sourcePageType))
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs { SourcePageType = sourcePageType });
                return false;
            }
            var page = (Page)Activator.CreateInstance(sourcePageType);
            if (Content != null)
            {
                BackStack.Add(new PageStackEntry { SourcePageType = Content.GetType(), Parameter = this.parameter });
            }
            this.parameter = parameter;
            page.Frame = this;
            Content = page;
            page.NavigatedTo(parameter);
            return true;
        }
    }
}
