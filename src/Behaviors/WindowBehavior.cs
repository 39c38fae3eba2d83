/*
 * Exposes four attached boolean properties on Window, for the system menu, the minimize and
 * maximize buttons, and icon visibility, all defaulting to true and sharing one change callback.
 * Whenever any of them changes, the callback forces the native window handle into existence, reads
 * the Win32 style value, sets or clears the menu, minimize and maximize bits from the current
 * values of all three properties, and writes the value back in one call. When the icon is marked
 * hidden it also adds the dialog-modal-frame extended style and clears both icon slots with
 * WM_SETICON. Because each change recomputes all three style bits, they reflect the current values
 * whatever order the properties were set in.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace CefSharp.Wpf.Example.Behaviors
{
    public class WindowBehavior
    {
        // Window styles
        private const int GWL_STYLE = -16;
        /// <summary>
        /// Bit flags within the style value; each property maps to one bit, set with |= and cleared
        /// with &amp;= ~.
        /// </summary>
        private const int WS_SYSMENU = 0x00080000;
        private const int WS_MAXIMIZEBOX = 0x00010000;
        private const int WS_MINIMIZEBOX = 0x00020000;
        /// <summary>
        /// Like GWL_STYLE, an index telling GetWindowLong and SetWindowLong which value to use: -16
        /// is the basic style, -20 the extended style.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_DLGMODALFRAME = 0x00000001;
        /// <summary>
        /// The WM_SETICON wParam picks the slot (1 for the big icon, 0 for the small one), and an
        /// lParam of IntPtr.Zero removes the icon in that slot.
        /// </summary>
        private const int WM_SETICON = 0x0080;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Public, unlike the other two imports, so it can be called from outside this class.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);


        /// <summary>
        /// The change callback runs only when a value actually changes, so a window that never sets
        /// any of these properties keeps its native style untouched.
        /// </summary>
        public static readonly DependencyProperty EnableSystemMenuProperty = DependencyProperty.RegisterAttached(
            "EnableSystemMenu", typeof(bool), typeof(WindowBehavior),
            new FrameworkPropertyMetadata(true, OnWindowBehaviorChanged));

        /// <summary>
        /// The attribute limits designer listing of this property to Window; these accessors throw
        /// ArgumentNullException for null, unlike the TextBoxBehavior accessors.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(Window))]
        public static bool GetEnableSystemMenu(Window element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            return (bool)element.GetValue(EnableSystemMenuProperty);
        }

        public static void SetEnableSystemMenu(Window element,
            bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            element.SetValue(EnableSystemMenuProperty, value);
        }


        public static readonly DependencyProperty EnableMinimizeButtonProperty = DependencyProperty.RegisterAttached(
            "EnableMinimizeButton", typeof(bool), typeof(WindowBehavior),
            new FrameworkPropertyMetadata(true, OnWindowBehaviorChanged));

        public static bool GetEnableMinimizeButton(Window element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            return (bool)element.GetValue(EnableMinimizeButtonProperty);
        }

        public static void SetEnableMinimizeButton(Window element,
            bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            element.SetValue(EnableMinimizeButtonProperty, value);
        }


        public static readonly DependencyProperty EnableMaximizeButtonProperty = DependencyProperty.RegisterAttached(
            "EnableMaximizeButton", typeof(bool), typeof(WindowBehavior),
            new FrameworkPropertyMetadata(true, OnWindowBehaviorChanged));

        public static bool GetEnableMaximizeButton(Window element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            return (bool)element.GetValue(EnableMaximizeButtonProperty);
        }

        public static void SetEnableMaximizeButton(Window element,
            bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            element.SetValue(EnableMaximizeButtonProperty, value);
        }


        public static readonly DependencyProperty IsIconVisibleProperty = DependencyProperty.RegisterAttached(
            "IsIconVisible",
            typeof(bool),
            typeof(WindowBehavior),
            new FrameworkPropertyMetadata(true, OnWindowBehaviorChanged));

        public static bool GetIsIconVisible(Window element)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            return (bool)element.GetValue(IsIconVisibleProperty);
        }

        public static void SetIsIconVisible(Window element,
            bool value)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            element.SetValue(IsIconVisibleProperty, value);
        }

        private static void OnWindowBehaviorChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs args)
        {
            // A change on anything other than a Window is ignored.
            if (!(dependencyObject is Window window))
            {
                return;
            }

            // EnsureHandle creates the HWND if the window has not been shown yet, so values set in
            // XAML before the window appears still reach the native style.
            var hwnd = new WindowInteropHelper(window).EnsureHandle();

            // Example: a style with 0x00080000, 0x00020000 and 0x00010000 all set (0x000B0000) and
            // EnableMaximizeButton false ends as 0x000A0000, with the menu and minimize bits kept.
            var currentStyle = GetWindowLong(hwnd, GWL_STYLE);

            if (GetEnableSystemMenu(window))
            {
                currentStyle |= WS_SYSMENU;
            }
            else
            {
                currentStyle &= ~WS_SYSMENU;
            }

            if (GetEnableMinimizeButton(window))
            {
                currentStyle |= WS_MINIMIZEBOX;
            }
            else
            {
                currentStyle &= ~WS_MINIMIZEBOX;
            }

            if (GetEnableMaximizeButton(window))
            {
                currentStyle |= WS_MAXIMIZEBOX;
            }
            else
            {
                currentStyle &= ~WS_MAXIMIZEBOX;
            }

            // Written back once, after all three bits are settled.
            SetWindowLong(hwnd, GWL_STYLE, currentStyle);

            //http://stackoverflow.com/questions/1311725/custom-wpf-chrome-how-to-hide-system-menu-but-show-minimize-maximize-buttons
            if (!GetIsIconVisible(window))
            {
                // The dialog-modal-frame bit is OR-ed into the existing extended style, then the
                // big and the small icon slots are cleared in turn, which hides the caption icon.
                var extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
                SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle | WS_EX_DLGMODALFRAME);
                SendMessage(hwnd, WM_SETICON, new IntPtr(1), IntPtr.Zero);
                SendMessage(hwnd, WM_SETICON, IntPtr.Zero, IntPtr.Zero);
            }
        }
    }
}
