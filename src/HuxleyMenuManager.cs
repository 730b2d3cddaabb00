////////////////////////////////////////////////////////////////////////////////////////////////////
// file:	UI.Controls\VALNEVIK.HUXLEY.UI.CONTROLS\HuxleyMenuManager.cs
//
// summary:	Implements the huxley menu manager class
////////////////////////////////////////////////////////////////////////////////////////////////////

using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraSpellChecker;
using DevExpress.XtraSpellChecker.Native;

using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Framework;

using Keys = System.Windows.Forms.Keys;

namespace VALNEVIK.Huxley.UI.Controls
{
    #region Using Statements

    using System;
    using System.Drawing;
    using System.Linq;

    #endregion

    /// <summary>The huxley menu manager class that implements the interface IDX menu manager</summary>
    public class HuxleyMenuManager : IDXMenuManager
    {
        /// <summary>The default</summary>
        private static HuxleyMenuManager _default;
        
        /// <summary>Specialized manager should dispose all its resources.This method will be called automatically.</summary>
        public void DisposeManager() { }

        /// <summary>
        /// Gets the instance of the manager. 
        /// </summary>
        ///
        /// <value>The default.</value>
        public static HuxleyMenuManager Default
        {
            get
            {
                // The instance is created lazily without locking, so it is meant to be used from
                // the UI thread.
                if (_default == null){_default = new HuxleyMenuManager();}
                return _default;
            }
        }

        /// <summary>
        /// When implemented by a class, shows a DevExpress menu within the specified control. 
        /// </summary>
        /// <param name="menu">    A standard DevExpress menu.</param>
        /// <param name="control"> A Windows Forms control to show a standard DevExpress menu control within.</param>
        /// <param name="pos">The location of the context menu</param>
        public void ShowPopupMenu(DXPopupMenu menu, Control control, Point pos)
        {
            if (menu == null)
            {
                return;
            }

            // Read-only editors get no context menu
            if (control is TextEdit && (control as TextEdit).Properties.ReadOnly)
            {
                return;
            }
            
            var baseControl = control as BaseControl;
            // Outside a grid, and unless a submenu was requested, the menu is always rebuilt with
            // the shared items plus the special ones.
            if ((!(control.Parent is ExtGridControl)) && !ControlUtilities.ShowSubMenu)
            {
                ControlUtilities.ResetMenuItems(menu, control);
                ControlUtilities.AddSpecialMenuItems(menu, baseControl, ShowPopupInTag);
            }
            else
            {
                var isPlainTextEdit = control.GetType() == typeof(TextEdit);
                // Inside a grid or when ShowSubMenu is set, the menu is rebuilt only when it still
                // matches the stock layout: six items ending in "Select All", or five items for an
                // exact TextEdit.
                if (menu.Items.Count  == 6 && menu.Items[5].Caption.ToLower() == "select &all" ||
                    (isPlainTextEdit && menu.Items.Count == 5))
                {
                    ControlUtilities.ResetMenuItems(menu, control);
                    ControlUtilities.AddSpecialMenuItems(menu, baseControl, ShowPopupInTag);
                }
                
            }
            
            // create default popup menu
            var p = HuxleySkinManager.Instance.CurrentSkin == HuxleySkin.Skinned && HuxleySkinManager.Instance.IsEnabled
                        ? new DXPopupStandardMenu(menu)
                        : new DXPopupStandardOwnerDrawMenu(new HuxleyMenuItemPainter(), menu);
            // Spelling items are added only for control types registered with the spell-check
            // controllers, and never while a submenu is being shown.
            if (ControlUtilities.ShowSubMenu == false && SpellCheckTextControllersManager.Default.IsClassRegistered(control.GetType()))
            {
                string controlText = null;
                var textEdit = control as TextEdit;
                if (textEdit != null)
                {
                    controlText = textEdit.Text;
                }
                else
                {
                    var textboxbase = control as TextBoxBase;
                    if (textboxbase != null)
                    {
                        controlText = textboxbase.Text;
                    }
                }

                var spellCheckForm = control.FindForm() as ISpellCheckerForm;
                if (spellCheckForm != null)
                {
                    var rules = spellCheckForm.GetSpellCheckRulesAtPoint(pos);
                    // The rules come from the hosting form, which must implement
                    // ISpellCheckerForm; otherwise no spelling items are added.
                    if (rules != null && rules.Count() > 0)
                    {
                        foreach(var rule in rules)
                        {
                            if (rule is WinSpellCheckerIgnoreAllCommand 
                                || rule is WinSpellCheckerAddToDictionaryCommand)
                            {
                                // A rule whose word is not in the current text is skipped, so
                                // suggestions left over from an earlier state are not offered.
                                if (controlText != null && controlText.IndexOf(rule.Word) < 0)
                                {
                                    continue;
                                }
                                
                                var suggestionItem = new DXMenuItem(rule.Caption,
                                    new EventHandler(HandleSuggestedWord));
                                suggestionItem.Tag = rule;
                                // Each item is inserted at index 0, so the items appear in reverse
                                // order of the rules, above the edit commands.
                                menu.Items.Insert(0, suggestionItem);
                            }
                        }
                    }

                    if (rules != null && rules.OfType<WinSpellCheckerChangeCommand>().Count() > 0)
                    {
                        // The group line is set on the current first item before the suggestions
                        // are inserted above it, which separates them from the earlier items.
                        menu.Items[0].BeginGroup = true;
                        foreach (WinSpellCheckerChangeCommand command in rules.OfType<WinSpellCheckerChangeCommand>())
                        {
                            if (controlText != null && controlText.IndexOf(command.Word) < 0)
                            {
                                continue;
                            }
                            
                            var suggestionItem = new DXMenuItem(command.Suggestion,
                                new EventHandler(HandleSuggestedWord));
                            suggestionItem.Tag = command;
                            menu.Items.Insert(0, suggestionItem);
                        }
                    }
                }
            }

            // Show popup
            p.Show(control, pos);
            //Resets the ShowSubMenu flag.
            ControlUtilities.ShowSubMenu = false;
        }
        
        /// <summary>
        /// Handle the suggested word.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="args">Event information to send to registered event handlers</param>
        private void HandleSuggestedWord(object sender, EventArgs args)
        {
            var menuItem = sender as DXMenuItem;
            if (menuItem != null)
            { 
                (menuItem.Tag as SpellCheckerCommand).DoCommand();
            }
        }

        /// <summary>Clear control.</summary>
        ///
        /// <param name="control">The control.</param>
        public static void ClearControl(Control control)
        {
            if (control is TextBoxMaskBox)
            {
                // The inner mask box is mapped to its owning editor, so the editor's own clear
                // rules below apply.
                control = (control as TextBoxMaskBox).OwnerEdit;
            }

            if (control is TextEdit)
            {
                if (control is DateEdit)
                {
                    var dateEdit = (DateEdit)control;
                    
                    // Date fields clear to null only when they allow clearing; otherwise they
                    // reset to today's date for the client.
                    if (dateEdit.Properties.ShowClear)
                    {
                        dateEdit.EditValue = null;
                    }
                    else
                    {
                        dateEdit.EditValue = DateUtility.TodayForClient();
                    }
                    return;
                }

                if (control is CalcEdit)
                {
                    ((CalcEdit)control).EditValue = (decimal) 0;
                    return;
                }

                var te = (TextEdit) control;
                int selStart = te.SelectionStart;
                int selLength = te.SelectionLength;
                // Only the selected text is removed, and the caret stays where the selection
                // started; with no selection, nothing changes.
                string txt = te.Text.Substring(0, selStart);
                txt += te.Text.Substring(selStart + selLength);
                te.Text = txt;
                te.Select(selStart, 0);

                var gridLookup = control as GridLookUpEdit;
                if (gridLookup != null)
                {
                    // Editing the text alone does not clear a grid lookup's value, so its
                    // EditValue is also set to null.
                    gridLookup.EditValue = null;
                    return;
                }
                
                return;
            }
            
            if (control is TextBox)
            {
                var tb = (TextBox) control;
                int selStart = tb.SelectionStart;
                int selLength = tb.SelectionLength;
                string txt = tb.Text.Substring(0, selStart);
                txt += tb.Text.Substring(selStart + selLength);
                tb.Text = txt;
                tb.Select(selStart, 0);
            }
        }

        /// <summary>Clear control in tag.</summary>
        ///
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">	 Event information.</param>

        internal static void ClearControlInTag(object sender, EventArgs e)
        {
            if (sender is DXMenuItem)
            {
                object o = ((DXMenuItem)sender).Tag;
                if (o is Control)
                {
                    ClearControl(o as Control);
                }
            }
        }

        /// <summary>Cut control in tag.</summary>
        ///
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">	 Event information.</param>

        internal static void CutControlInTag(object sender, EventArgs e)
        {
            if (sender is DXMenuItem)
            {
                object o = ((DXMenuItem)sender).Tag;
                // A tag can be either an editor or its inner MaskBox, so both cases are checked.
                if (o is TextEdit)
                {
                    ((TextEdit)o).Cut();
                }
                if (o is MaskBox)
                {
                    ((MaskBox)o).Cut();
                }
            }
        }

        /// <summary>Copy control in tag.</summary>
        ///
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">	 Event information.</param>
        internal static void CopyControlInTag(object sender, EventArgs e)
        {
            if (sender is DXMenuItem)
            {
                object o = ((DXMenuItem) sender).Tag;
                if (o is TextEdit)
                {
                    ((TextEdit) o).Copy();
                }
                if (o is MaskBox)
                {
                    ((MaskBox) o).Copy();
                }
            }
        }

        /// <summary>Paste control in tag.</summary>
        ///
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">	 Event information.</param>

        internal static void PasteControlInTag(object sender, EventArgs e)
        {
            if (sender is DXMenuItem)
            {
                object o = ((DXMenuItem) sender).Tag;
                if (o is TextEdit)
                {
                    ((TextEdit) o).Paste();
                }
                if (o is MaskBox)
                {
                    ((MaskBox) o).Paste();
                }
            }
        }

        /// <summary>Undo control in tag.</summary>
        ///
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">	 Event information.</param>
        internal static void UndoControlInTag(object sender, EventArgs e)
        {
            if (sender is DXMenuItem)
            {
                object o = ((DXMenuItem) sender).Tag;
                if (o is TextEdit)
                {
                    ((TextEdit) o).Undo();
                }
                if (o is MaskBox)
                {
                    ((MaskBox) o).MaskBoxUndo();
                }
            }
        }

        /// <summary>Checks the spelling of the control in tag.</summary>
        ///
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">	 Event information.</param>
        internal static void CheckSpellingControlInTag(object sender, EventArgs e)
        {
            if (sender is DXMenuItem)
            {
                var control = ((DXMenuItem) sender).Tag as Control;
                if (control != null)
                {
                    var spellCheckerForm = control.FindForm() as ISpellCheckerForm;
                    if (spellCheckerForm != null)
                    {
                        spellCheckerForm.CheckSpelling(control);
                    }
                    else
                    {
                        // If the control's own form cannot check spelling, the first open form
                        // that can is used instead.
                        spellCheckerForm = Application.OpenForms.OfType<ISpellCheckerForm>().FirstOrDefault();
                        if (spellCheckerForm != null)
                        {
                            spellCheckerForm.CheckSpelling(control);
                        }
                    }
                }
            }
        }
        
        /// <summary>Show popup in tag.</summary>
        ///
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">	 Event information.</param>
        private void ShowPopupInTag(object sender, EventArgs e)
        {
            if (sender is DXMenuItem)
            {
                object o = ((DXMenuItem) sender).Tag;
                if (o is PopupBaseEdit)
                {
                    ((PopupBaseEdit) o).ShowPopup();
                }
            }
        }

        /// <summary>
        /// Creates a clone of this menu manager implementation. This method allows you to associate a separate menu manager instance with each form on which context menus are used.
        /// </summary>
        /// <param name="newForm">A form that will be associated with a new menu manager.</param>
        /// <returns>
        /// A <see cref="T:DevExpress.Utils.Menu.IDXMenuManager"/> object implementation.
        /// </returns>
        IDXMenuManager IDXMenuManager.Clone(Form newForm)
        {
            // One shared instance serves all forms, so each new form gets this same manager.
            return this;
        }
    }
}
