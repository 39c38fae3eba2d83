/*
 * Supplies two attached boolean properties for TextBoxes. Setting EscapeClearsText to true hooks
 * KeyUp so Escape empties the text and Return moves focus onward; setting NumbersOnly to true
 * hooks typed text, key-down and paste so that only digits get in. Each change callback removes
 * its handlers before adding them, so setting true repeatedly leaves a single copy. Targets that
 * are not TextBoxes are ignored.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using TextBox = System.Windows.Controls.TextBox;

namespace CefSharp.Wpf.Example.Behaviors
{
    public class TextBoxBehavior
    {
        // Using a DependencyProperty as the backing store for EscapeClearsText.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty EscapeClearsTextProperty =
            DependencyProperty.RegisterAttached(
                "EscapeClearsText", //the property name
                typeof(bool), //the property type
                typeof(TextBoxBehavior), //the owner type
                new FrameworkPropertyMetadata(false, OnEscapeClearsTextChanged));

        private static void OnEscapeClearsTextChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                if (d is TextBox obj)
                {
                    //Required to ensure the event isn't attached multiple times
                    obj.KeyUp -= TextBoxKeyUp;
                    obj.KeyUp += TextBoxKeyUp;
                }
            }
        }

        private static void TextBoxKeyUp(object sender,
            KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = string.Empty;
            }

            // Return is handled by the same KeyUp handler, so enabling EscapeClearsText also makes
            // Enter move focus to the next element in tab order.
            if (e.Key == Key.Return)
            {
                ((TextBox)sender).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        public static void SetEscapeClearsText(DependencyObject dependencyObject,
            bool escapeClearsText)
        {
            // A null target is ignored here, and GetEscapeClearsText returns false for null
            // instead of throwing.
            dependencyObject?.SetValue(EscapeClearsTextProperty, escapeClearsText);
        }

        public static bool GetEscapeClearsText(DependencyObject dependencyObject)
        {
            return dependencyObject != null && (bool)dependencyObject.GetValue(EscapeClearsTextProperty);
        }


        /// <summary>
        /// Default false; when set true the callback below wires three separate filters, because
        /// typed text, the space key and pasted text each reach the box by a different route.
        /// </summary>
        public static readonly DependencyProperty NumbersOnlyProperty =
            DependencyProperty.RegisterAttached("NumbersOnly",
                typeof(bool), typeof(TextBoxBehavior),
                new FrameworkPropertyMetadata(false, OnNumbersOnlyPreviewTextInput));

        private static void OnNumbersOnlyPreviewTextInput(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                if (d is TextBox obj)
                {
                    //Required to prevent EventHanders being attached multlple times
                    obj.PreviewTextInput -= NumbersOnlyOnTextInput;
                    obj.PreviewKeyDown -= NumbersOnlyOnPreviewKeyDown;
                    DataObject.RemovePastingHandler(obj, NumbersOnlyOnPaste);

                    obj.PreviewTextInput += NumbersOnlyOnTextInput;
                    obj.PreviewKeyDown += NumbersOnlyOnPreviewKeyDown;
                    DataObject.AddPastingHandler(obj, NumbersOnlyOnPaste);
                }
            }
        }

        private static void NumbersOnlyOnTextInput(object sender,
            TextCompositionEventArgs e)
        {
            // The whole input chunk is refused if any character is not a digit, so "12a" is
            // rejected, and a minus sign or decimal point is rejected too; char.IsDigit accepts
            // any Unicode decimal digit, not only 0 to 9.
            if (e.Text.Any(s => !char.IsDigit(s)))
            {
                e.Handled = true;
            }
        }

        private static void NumbersOnlyOnPreviewKeyDown(object sender,
            KeyEventArgs e)
        {
            // Space is blocked here at key-down, separately from the text-input filter.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private static void NumbersOnlyOnPaste(object sender,
            DataObjectPastingEventArgs e)
        {
            // A paste carrying no text format at all is cancelled outright.
            if (e.DataObject.GetDataPresent(DataFormats.Text) == false)
            {
                e.CancelCommand();
                return;
            }

            // Trim runs before the check, so " 42 " passes while "4 2" fails on its inner space;
            // null data converts to an empty string, which passes.
            if (Convert.ToString(e.DataObject.GetData(DataFormats.Text)).Trim().Any(s => !char.IsDigit(s)))
            {
                e.CancelCommand();
            }
        }

        public static void SetNumbersOnly(DependencyObject dependencyObject,
            bool numbersOnly)
        {
            dependencyObject?.SetValue(NumbersOnlyProperty, numbersOnly);
        }

        public static bool GetNumbersOnly(DependencyObject dependencyObject)
        {
            // Returns false for a null target rather than throwing.
            return dependencyObject != null && (bool)dependencyObject.GetValue(NumbersOnlyProperty);
        }
    }
}
