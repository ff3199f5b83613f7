using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Wpf.Utility
{
    /// <summary>
    /// Custom behavior to restrict the user input of the associated text box
    /// with a given regular expression.
    /// </summary>
    /// <example>
    /// Allow only digits and exact two decimal points:
    ///
    ///     <TextBox Text="0.00">
    ///         <i:Interaction.Behaviors>
    ///             <behaviors:TextBoxInputRegExBehaviour RegularExpression="^\d*\.?\d{0,2}$" />
    ///         </i:Interaction.Behaviors>
    ///     </TextBox>
    /// </example>
    public class TextBoxInputRegExBehaviour : Behavior<TextBox>
    {
        /// <summary>
        /// The default ".*" accepts any text.
        /// </summary>
        public static readonly DependencyProperty RegularExpressionProperty
            = DependencyProperty.Register(
                "RegularExpression", typeof(string), typeof(TextBoxInputRegExBehaviour),
                new FrameworkPropertyMetadata(".*"));

        /// <summary>
        /// Int32.MinValue means no length limit (see ValidateText).
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty
            = DependencyProperty.Register(
                "MaxLength", typeof(int), typeof(TextBoxInputRegExBehaviour),
                new FrameworkPropertyMetadata(Int32.MinValue));

        /// <summary>
        /// No metadata, so the default is null and the EmptyValue logic in PreviewKeyDownHandler
        /// stays off.
        /// </summary>
        public static readonly DependencyProperty EmptyValueProperty
            = DependencyProperty.Register(
                "EmptyValue", typeof(string), typeof(TextBoxInputRegExBehaviour),
                null);

        public string EmptyValue
        {
            get { return (string)GetValue(EmptyValueProperty); }
            set { SetValue(EmptyValueProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public string RegularExpression
        {
            get { return (string)GetValue(RegularExpressionProperty); }
            set { SetValue(RegularExpressionProperty, value); }
        }

        /// <summary>
        /// Puts the first dropped file's path into the box. The regex is not applied to it. The
        /// Text property must be bound, or GetBindingExpression returns null.
        /// </summary>
        private void AssociatedObject_Drop(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.All;
            // only a dropped file gives a name to take
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                return;

            string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);

            AssociatedObject.Text = fileNames[0];
            // A TextBox binding normally updates on lost focus, so the new path is pushed to the
            // source now.
            AssociatedObject.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            byte[] bytes = System.IO.File.ReadAllBytes(AssociatedObject.Text);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.PreviewTextInput += PreviewTextInputHandler;
            AssociatedObject.PreviewKeyDown += PreviewKeyDownHandler; // Is used to catch space key

            AssociatedObject.Drop += AssociatedObject_Drop;

            // A paste bypasses PreviewTextInput, so it is checked in PastingHandler.
            DataObject.AddPastingHandler(AssociatedObject, PastingHandler);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Drop -= AssociatedObject_Drop;

            AssociatedObject.PreviewTextInput -= PreviewTextInputHandler;
            AssociatedObject.PreviewKeyDown -= PreviewKeyDownHandler; // Is used to catch space key
            DataObject.RemovePastingHandler(AssociatedObject, PastingHandler);
        }

        private void PastingHandler(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(DataFormats.Text))
            {
                // the text that the paste leaves in the box is checked, not the pasted part alone
                if (!ValidateText(TextWithInput(Convert.ToString(e.DataObject.GetData(DataFormats.Text)))))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                // A paste that carries no text is always refused.
                e.CancelCommand();
            }
        }

        private void PreviewKeyDownHandler(object sender, KeyEventArgs e)
        {
            // A space raises no PreviewTextInput, so it is checked here.
            if (e.Key == Key.Space)
            {
                e.Handled = !ValidateText(TextWithInput(" "));
                return;
            }

            // We only need to handle this special logic if we
            // are displaying an EmptyValue in the textbox.
            if (!String.IsNullOrEmpty(EmptyValue))
            {
                // Variable to hold our special logic string.
                string resultingText = null;

                if (e.Key == Key.Back)
                {
                    // Test the special logic when we handle a back key.
                    if (!TreatSelectedText(out resultingText))
                    {
                        // Because we are going to use the Back key, we need to actually
                        // perform this deletion on our ResultingText, because the normal
                        // PreviewTextInput process will not happen.
                        if (AssociatedObject.SelectionStart > 0)
                        {
                            // Backspace removes the character before the caret.
                            resultingText = AssociatedObject.Text
                                .Remove(AssociatedObject.SelectionStart - 1, 1);
                        }
                    }
                }
                else if (e.Key == Key.Delete)
                {
                    // Test the special logic when we handle a delete key.
                    if (!TreatSelectedText(out resultingText))
                    {
                        // Because we are going to use the Delete key, we need to actually
                        // perform this deletion on our ResultingText, because the normal
                        // PreviewTextInput process will not happen.
                        if (AssociatedObject.Text.Length > AssociatedObject.SelectionStart)
                        {
                            resultingText = AssociatedObject.Text
                                .Remove(AssociatedObject.SelectionStart, 1);
                        }
                    }
                }

                // If we are deleting the last character from the screen, we need
                // to display our EmptyValue.
                if (resultingText == String.Empty)
                {
                    AssociatedObject.Text = EmptyValue;

                    // This weird situation will happen if we are "backspacing" after all
                    // the characters are backspaced. We need to select the right spot.
                    if (e.Key == Key.Back)
                    {
                        AssociatedObject.SelectionStart++;
                    }

                    // Prevent what is normally going to happen on this key stroke.
                    // We handled and changed everything here, so it needs to end.
                    e.Handled = true;
                }
            }
        }

        private void PreviewTextInputHandler(object sender, TextCompositionEventArgs e)
        {
            string remainingText;
            // When the caret lies past the end, the text is taken as unchanged. A selection is
            // replaced by the input; otherwise the input goes in at the caret.
            string resultingText =
                AssociatedObject.Text.Length < AssociatedObject.CaretIndex
                    ? AssociatedObject.Text
                    : TreatSelectedText(out remainingText)
                        // Casing where text is selected.
                        ? remainingText.Insert(AssociatedObject.SelectionStart, e.Text)
                        : AssociatedObject.Text.Insert(AssociatedObject.CaretIndex, e.Text);

            // Setting Handled to true drops the keystroke.
            e.Handled = !ValidateText(resultingText);
        }

        /// <summary>
        /// The text that the box holds once the input replaces the selection or goes in at the caret.
        /// </summary>
        private string TextWithInput(string input)
        {
            string remainingText;
            return AssociatedObject.Text.Length < AssociatedObject.CaretIndex
                ? AssociatedObject.Text
                : TreatSelectedText(out remainingText)
                    ? remainingText.Insert(AssociatedObject.SelectionStart, input)
                    : AssociatedObject.Text.Insert(AssociatedObject.CaretIndex, input);
        }

        /// <summary>
        /// Returns false with null when nothing is selected. Returns true with null when the
        /// selection starts at or past the end. Otherwise it returns true with the text minus the
        /// selection.
        /// </summary>
        private bool TreatSelectedText(out string text)
        {
            text = null;

            if (AssociatedObject.SelectionLength <= 0)
            {
                return false;
            }

            var length = AssociatedObject.Text.Length;

            if (AssociatedObject.SelectionStart >= length)
            {
                return true;
            }

            if (AssociatedObject.SelectionStart + AssociatedObject.SelectionLength >= length)
            {
                // Changes the box's own selection as a side effect.
                AssociatedObject.SelectionLength = length - AssociatedObject.SelectionStart;
            }

            text = AssociatedObject.Text.Remove(
                AssociatedObject.SelectionStart, AssociatedObject.SelectionLength);

            return true;
        }

        private bool ValidateText(string text)
        {
            // IsMatch accepts a match anywhere in the text. The pattern needs ^ and $ to govern
            // the whole text, since "\d" alone accepts "a1". Matching ignores case, and the regex
            // is rebuilt on every check.
            if (!new Regex(RegularExpression, RegexOptions.IgnoreCase).IsMatch(text))
            {
                return false;
            }

            // With MaxLength 5, "12345" passes and "123456" is refused.
            return MaxLength == Int32.MinValue || text.Length <= MaxLength;
        }
    }
}
