/*
 * Wraps an ObservableCollection<T> in a bindable view model whose relay commands add, bulk-add,
 * edit, save, delete and reorder items, writing each change through storage delegates given to the
 * constructor. Edits go through a separate ModifiedItem: Edit copies an item into it and sets
 * IsItemInEditMode, Save copies it back onto SelectedItem, and Add copies it into a fresh
 * instance. DisableEditModeSelectedItem then replaces ModifiedItem with a new item and clears the
 * flag. Optional before, can and after hook properties let the owner adjust data, veto commands
 * through CanExecute and react. A null hook is skipped, and a null can-hook allows the action.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace CefSharp.Wpf.Example.Helpers
{
    /// <summary>
    /// T must have a public parameterless constructor, because new items are built with
    /// Activator.CreateInstance(typeof(T)), which throws otherwise.
    /// </summary>
    public class ListItemsManager<T> : ObservableObject
    {
        /// <summary>
        /// Called by AddItemCommand with the fresh copy of ModifiedItem just before that copy goes
        /// to the add delegate, so any change made here is what gets stored.
        /// </summary>
        public Action<T> OnBeforeAddItemCommand
        {
            get { return _onBeforeAddItemCommand; }
            set
            {
                if (Equals(_onBeforeAddItemCommand, value))
                {
                    return;
                }

                _onBeforeAddItemCommand = value;
                RaisePropertyChanged(() => OnBeforeAddItemCommand);
            }
        }

        /// <summary>
        /// Drives AddItemCommand.CanExecute from the current ModifiedItem; when null, adding is
        /// always allowed. CancelEditItemCommand also consults it outside edit mode.
        /// </summary>
        public Func<T, bool> OnCanAddItemCommand
        {
            get { return _onCanAddItemCommand; }
            set
            {
                if (Equals(_onCanAddItemCommand, value))
                {
                    return;
                }

                _onCanAddItemCommand = value;
                RaisePropertyChanged(() => OnCanAddItemCommand);
            }
        }

        /// <summary>
        /// Called only when the add delegate returned a nonzero result, after the item is in Items
        /// and selected and before the edit fields are reset.
        /// </summary>
        public Action<T> OnAfterAddItemCommand
        {
            get { return _onAfterAddItemCommand; }
            set
            {
                if (Equals(_onAfterAddItemCommand, value))
                {
                    return;
                }

                _onAfterAddItemCommand = value;
                RaisePropertyChanged(() => OnAfterAddItemCommand);
            }
        }

        /// <summary>
        /// Receives the command's IList parameter, the copy of ModifiedItem and an empty list to
        /// fill. The items placed in that list are the ones AddItemsCommand stores and appends; if
        /// it stays empty the command does nothing further.
        /// </summary>
        public Action<IList, T, List<T>> OnBeforeAddItemsCommand
        {
            get { return _onBeforeAddItemsCommand; }
            set
            {
                if (Equals(_onBeforeAddItemsCommand, value))
                {
                    return;
                }

                _onBeforeAddItemsCommand = value;
                RaisePropertyChanged(() => OnBeforeAddItemsCommand);
            }
        }

        /// <summary>
        /// Drives AddItemsCommand.CanExecute from the command parameter and the current
        /// ModifiedItem; when null, the command is always enabled.
        /// </summary>
        public Func<IList, T, bool> OnCanAddItemsCommand
        {
            get { return _onCanAddItemsCommand; }
            set
            {
                if (Equals(_onCanAddItemsCommand, value))
                {
                    return;
                }

                _onCanAddItemsCommand = value;
                RaisePropertyChanged(() => OnCanAddItemsCommand);
            }
        }

        /// <summary>
        /// Called with the same three arguments after the stored items are appended. On the
        /// one-by-one path the list by then holds only the items whose insert succeeded.
        /// </summary>
        public Action<IList, T, List<T>> OnAfterAddItemsCommand
        {
            get { return _onAfterAddItemsCommand; }
            set
            {
                if (Equals(_onAfterAddItemsCommand, value))
                {
                    return;
                }

                _onAfterAddItemsCommand = value;
                RaisePropertyChanged(() => OnAfterAddItemsCommand);
            }
        }

        /// <summary>
        /// Receives (ModifiedItem, SelectedItem) before the edited values are copied onto the
        /// selected item, so it still sees the old values on the target.
        /// </summary>
        public Action<T, T> OnBeforeSaveItemCommand
        {
            get { return _onBeforeSaveItemCommand; }
            set
            {
                if (Equals(_onBeforeSaveItemCommand, value))
                {
                    return;
                }

                _onBeforeSaveItemCommand = value;
                RaisePropertyChanged(() => OnBeforeSaveItemCommand);
            }
        }

        /// <summary>
        /// Drives SaveItemCommand.CanExecute from ModifiedItem; when null, saving is always
        /// allowed.
        /// </summary>
        public Func<T, bool> OnCanSaveItemCommand
        {
            get { return _onCanSaveItemCommand; }
            set
            {
                if (Equals(_onCanSaveItemCommand, value))
                {
                    return;
                }

                _onCanSaveItemCommand = value;
                RaisePropertyChanged(() => OnCanSaveItemCommand);
            }
        }

        /// <summary>
        /// Receives ModifiedItem, not the saved SelectedItem, and runs before ModifiedItem is
        /// replaced by a fresh item.
        /// </summary>
        public Action<T> OnAfterSaveItemCommand
        {
            get { return _onAfterSaveItemCommand; }
            set
            {
                if (Equals(_onAfterSaveItemCommand, value))
                {
                    return;
                }

                _onAfterSaveItemCommand = value;
                RaisePropertyChanged(() => OnAfterSaveItemCommand);
            }
        }

        /// <summary>
        /// Receives the item to delete before the delete delegate runs and before it leaves Items.
        /// </summary>
        public Action<T> OnBeforeDeleteItemCommand
        {
            get { return _onBeforeDeleteItemCommand; }
            set
            {
                if (Equals(_onBeforeDeleteItemCommand, value))
                {
                    return;
                }

                _onBeforeDeleteItemCommand = value;
                RaisePropertyChanged(() => OnBeforeDeleteItemCommand);
            }
        }

        /// <summary>
        /// Checked only for a non-null item; when null, any non-null item may be deleted.
        /// </summary>
        public Func<T, bool> OnCanDeleteItemCommand
        {
            get { return _onCanDeleteItemCommand; }
            set
            {
                if (Equals(_onCanDeleteItemCommand, value))
                {
                    return;
                }

                _onCanDeleteItemCommand = value;
                RaisePropertyChanged(() => OnCanDeleteItemCommand);
            }
        }

        /// <summary>
        /// Receives the removed item after the selection has already moved to the last remaining
        /// item.
        /// </summary>
        public Action<T> OnAfterDeleteItemCommand
        {
            get { return _onAfterDeleteItemCommand; }
            set
            {
                if (Equals(_onAfterDeleteItemCommand, value))
                {
                    return;
                }

                _onAfterDeleteItemCommand = value;
                RaisePropertyChanged(() => OnAfterDeleteItemCommand);
            }
        }

        /// <summary>
        /// Runs before any edit in progress is discarded and before the selection field changes.
        /// </summary>
        public Action<T, T> OnBeforeChangeSelectedItemCommand
        {
            get { return _onBeforeChangeSelectedItemCommand; }
            set
            {
                if (Equals(_onBeforeChangeSelectedItemCommand, value))
                {
                    return;
                }

                _onBeforeChangeSelectedItemCommand = value;
                RaisePropertyChanged(() => OnBeforeChangeSelectedItemCommand);
            }
        }

        /// <summary>
        /// Runs after the new selection is stored, so SelectedItem already returns the new item.
        /// </summary>
        public Action<T, T> OnAfterChangeSelectedItemCommand
        {
            get { return _onAfterChangeSelectedItemCommand; }
            set
            {
                if (Equals(_onAfterChangeSelectedItemCommand, value))
                {
                    return;
                }

                _onAfterChangeSelectedItemCommand = value;
                RaisePropertyChanged(() => OnAfterChangeSelectedItemCommand);
            }
        }

        /// <summary>
        /// Receives the item passed to EditItemCommand before its values are copied into
        /// ModifiedItem.
        /// </summary>
        public Action<T> OnBeforeEditItemCommand
        {
            get { return _onBeforeEditItemCommand; }
            set
            {
                if (Equals(_onBeforeEditItemCommand, value))
                {
                    return;
                }

                _onBeforeEditItemCommand = value;
                RaisePropertyChanged(() => OnBeforeEditItemCommand);
            }
        }

        /// <summary>
        /// Only consulted for a non-null item while not already in edit mode.
        /// </summary>
        public Func<T, bool> OnCanEditItemCommand
        {
            get { return _onCanEditItemCommand; }
            set
            {
                if (Equals(_onCanEditItemCommand, value))
                {
                    return;
                }

                _onCanEditItemCommand = value;
                RaisePropertyChanged(() => OnCanEditItemCommand);
            }
        }

        /// <summary>
        /// Takes no arguments and runs before ModifiedItem is reset, so it can still read the
        /// edited values.
        /// </summary>
        public Action OnCancelEditItemCommand
        {
            get { return _onCancelEditItemCommand; }
            set
            {
                if (Equals(_onCancelEditItemCommand, value))
                {
                    return;
                }

                _onCancelEditItemCommand = value;
                RaisePropertyChanged(() => OnCancelEditItemCommand);
            }
        }

        /// <summary>
        /// Receives the list exactly as passed to MoveUpItems, before it is sorted by index.
        /// </summary>
        public Action<List<T>> OnBeforeMoveUpItemsCommand
        {
            get { return _onBeforeMoveUpItemsCommand; }
            set
            {
                if (Equals(_onBeforeMoveUpItemsCommand, value))
                {
                    return;
                }

                _onBeforeMoveUpItemsCommand = value;
                RaisePropertyChanged(() => OnBeforeMoveUpItemsCommand);
            }
        }

        /// <summary>
        /// Receives the same input list, not the items whose positions changed; those go to
        /// FunctionUpdateItemsDB instead.
        /// </summary>
        public Action<List<T>> OnAfterMoveUpItemsCommand
        {
            get { return _onAfterMoveUpItemsCommand; }
            set
            {
                if (Equals(_onAfterMoveUpItemsCommand, value))
                {
                    return;
                }

                _onAfterMoveUpItemsCommand = value;
                RaisePropertyChanged(() => OnAfterMoveUpItemsCommand);
            }
        }

        /// <summary>
        /// Receives (item, neighbour just above it) before the two swap places.
        /// </summary>
        public Action<T, T> OnBeforeMoveUpItemCommand
        {
            get { return _onBeforeMoveUpItemCommand; }
            set
            {
                if (Equals(_onBeforeMoveUpItemCommand, value))
                {
                    return;
                }

                _onBeforeMoveUpItemCommand = value;
                RaisePropertyChanged(() => OnBeforeMoveUpItemCommand);
            }
        }

        /// <summary>
        /// Receives the same pair after the swap, when the item sits where the neighbour was.
        /// </summary>
        public Action<T, T> OnAfterMoveUpItemCommand
        {
            get { return _onAfterMoveUpItemCommand; }
            set
            {
                if (Equals(_onAfterMoveUpItemCommand, value))
                {
                    return;
                }

                _onAfterMoveUpItemCommand = value;
                RaisePropertyChanged(() => OnAfterMoveUpItemCommand);
            }
        }

        /// <summary>
        /// Receives the list exactly as passed to MoveDownItems, before it is sorted by index.
        /// </summary>
        public Action<List<T>> OnBeforeMoveDownItemsCommand
        {
            get { return _onBeforeMoveDownItemsCommand; }
            set
            {
                if (Equals(_onBeforeMoveDownItemsCommand, value))
                {
                    return;
                }

                _onBeforeMoveDownItemsCommand = value;
                RaisePropertyChanged(() => OnBeforeMoveDownItemsCommand);
            }
        }

        /// <summary>
        /// Receives the same input list, not the list of displaced items.
        /// </summary>
        public Action<List<T>> OnAfterMoveDownItemsCommand
        {
            get { return _onAfterMoveDownItemsCommand; }
            set
            {
                if (Equals(_onAfterMoveDownItemsCommand, value))
                {
                    return;
                }

                _onAfterMoveDownItemsCommand = value;
                RaisePropertyChanged(() => OnAfterMoveDownItemsCommand);
            }
        }

        /// <summary>
        /// Receives (item, neighbour just below it) before the two swap places.
        /// </summary>
        public Action<T, T> OnBeforeMoveDownItemCommand
        {
            get { return _onBeforeMoveDownItemCommand; }
            set
            {
                if (Equals(_onBeforeMoveDownItemCommand, value))
                {
                    return;
                }

                _onBeforeMoveDownItemCommand = value;
                RaisePropertyChanged(() => OnBeforeMoveDownItemCommand);
            }
        }

        /// <summary>
        /// Receives the same pair after the swap.
        /// </summary>
        public Action<T, T> OnAfterMoveDownItemCommand
        {
            get { return _onAfterMoveDownItemCommand; }
            set
            {
                if (Equals(_onAfterMoveDownItemCommand, value))
                {
                    return;
                }

                _onAfterMoveDownItemCommand = value;
                RaisePropertyChanged(() => OnAfterMoveDownItemCommand);
            }
        }

        /// <summary>
        /// Receives the list as passed to MoveTopItems, before sorting.
        /// </summary>
        public Action<List<T>> OnBeforeMoveTopItemsCommand
        {
            get { return _onBeforeMoveTopItemsCommand; }
            set
            {
                if (Equals(_onBeforeMoveTopItemsCommand, value))
                {
                    return;
                }

                _onBeforeMoveTopItemsCommand = value;
                RaisePropertyChanged(() => OnBeforeMoveTopItemsCommand);
            }
        }

        /// <summary>
        /// Receives every item from index 0 through the highest index the selection had before the
        /// move.
        /// </summary>
        public Action<List<T>> OnAfterMoveTopItemsCommand
        {
            get { return _onAfterMoveTopItemsCommand; }
            set
            {
                if (Equals(_onAfterMoveTopItemsCommand, value))
                {
                    return;
                }

                _onAfterMoveTopItemsCommand = value;
                RaisePropertyChanged(() => OnAfterMoveTopItemsCommand);
            }
        }

        /// <summary>
        /// Receives the item and the index it is about to be moved to.
        /// </summary>
        public Action<T, long> OnBeforeMoveTopItemCommand
        {
            get { return _onBeforeMoveTopItemCommand; }
            set
            {
                if (Equals(_onBeforeMoveTopItemCommand, value))
                {
                    return;
                }

                _onBeforeMoveTopItemCommand = value;
                RaisePropertyChanged(() => OnBeforeMoveTopItemCommand);
            }
        }

        /// <summary>
        /// Receives the item and the index it now holds.
        /// </summary>
        public Action<T, long> OnAfterMoveTopItemCommand
        {
            get { return _onAfterMoveTopItemCommand; }
            set
            {
                if (Equals(_onAfterMoveTopItemCommand, value))
                {
                    return;
                }

                _onAfterMoveTopItemCommand = value;
                RaisePropertyChanged(() => OnAfterMoveTopItemCommand);
            }
        }

        /// <summary>
        /// Receives the list as passed to MoveBottomItems, before sorting.
        /// </summary>
        public Action<List<T>> OnBeforeMoveBottomItemsCommand
        {
            get { return _onBeforeMoveBottomItemsCommand; }
            set
            {
                if (Equals(_onBeforeMoveBottomItemsCommand, value))
                {
                    return;
                }

                _onBeforeMoveBottomItemsCommand = value;
                RaisePropertyChanged(() => OnBeforeMoveBottomItemsCommand);
            }
        }

        /// <summary>
        /// Receives the tail of Items starting at the lowest selected index before the move, plus
        /// the selected item that had that lowest index.
        /// </summary>
        public Action<List<T>, T> OnAfterMoveBottomItemsCommand
        {
            get { return _onAfterMoveBottomItemsCommand; }
            set
            {
                if (Equals(_onAfterMoveBottomItemsCommand, value))
                {
                    return;
                }

                _onAfterMoveBottomItemsCommand = value;
                RaisePropertyChanged(() => OnAfterMoveBottomItemsCommand);
            }
        }

        /// <summary>
        /// Receives the item and the index it is about to be moved to.
        /// </summary>
        public Action<T, long> OnBeforeMoveBottomItemCommand
        {
            get { return _onBeforeMoveBottomItemCommand; }
            set
            {
                if (Equals(_onBeforeMoveBottomItemCommand, value))
                {
                    return;
                }

                _onBeforeMoveBottomItemCommand = value;
                RaisePropertyChanged(() => OnBeforeMoveBottomItemCommand);
            }
        }

        /// <summary>
        /// Receives the item and the index it now holds.
        /// </summary>
        public Action<T, long> OnAfterMoveBottomItemCommand
        {
            get { return _onAfterMoveBottomItemCommand; }
            set
            {
                if (Equals(_onAfterMoveBottomItemCommand, value))
                {
                    return;
                }

                _onAfterMoveBottomItemCommand = value;
                RaisePropertyChanged(() => OnAfterMoveBottomItemCommand);
            }
        }

        /// <summary>
        /// Fired by add (even when the insert returned 0), by bulk add (only when the hook produced
        /// items), by save, delete and ChangeItemPropertiesCommand; the move methods do not fire
        /// it.
        /// </summary>
        public Action OnAfterChangeItemsCollectionCommand
        {
            get { return _onAfterChangeItemsCollectionCommand; }
            set
            {
                if (Equals(_onAfterChangeItemsCollectionCommand, value))
                {
                    return;
                }

                _onAfterChangeItemsCollectionCommand = value;
                RaisePropertyChanged(() => OnAfterChangeItemsCollectionCommand);
            }
        }

        /// <summary>
        /// Returns a long where 0 means the insert did not happen; any other value counts as
        /// stored. Set only by the constructor.
        /// </summary>
        private Func<T, long> FunctionAddItemDB
        {
            get { return _functionAddItemDB; }
            set
            {
                if (Equals(_functionAddItemDB, value))
                {
                    return;
                }

                _functionAddItemDB = value;
                RaisePropertyChanged(() => FunctionAddItemDB);
            }
        }

        /// <summary>
        /// Used by SaveItemCommand, ChangeItemPropertiesCommand and, when no bulk update was given,
        /// by FunctionUpdateItemsDB item by item.
        /// </summary>
        private Action<T> FunctionUpdateItemDB
        {
            get { return _functionUpdateItemDB; }
            set
            {
                if (Equals(_functionUpdateItemDB, value))
                {
                    return;
                }

                _functionUpdateItemDB = value;
                RaisePropertyChanged(() => FunctionUpdateItemDB);
            }
        }

        /// <summary>
        /// Called by DeleteItemCommand before the item is removed from Items; its outcome is not
        /// checked.
        /// </summary>
        private Action<T> FunctionDeleteItemDB
        {
            get { return _functionDeleteItemDB; }
            set
            {
                if (Equals(_functionDeleteItemDB, value))
                {
                    return;
                }

                _functionDeleteItemDB = value;
                RaisePropertyChanged(() => FunctionDeleteItemDB);
            }
        }

        /// <summary>
        /// Optional; when null, AddItemsCommand falls back to FunctionAddItemDB for each item.
        /// </summary>
        private Func<List<T>, long> FunctionAddItemsDB
        {
            get { return _functionAddItemsDB; }
            set
            {
                if (Equals(_functionAddItemsDB, value))
                {
                    return;
                }

                _functionAddItemsDB = value;
                RaisePropertyChanged(() => FunctionAddItemsDB);
            }
        }

        /// <summary>
        /// Never null after the constructor, since a per-item fallback is put in place when none is
        /// given.
        /// </summary>
        private Action<List<T>> FunctionUpdateItemsDB
        {
            get { return _functionUpdateItemsDB; }
            set
            {
                if (Equals(_functionUpdateItemsDB, value))
                {
                    return;
                }

                _functionUpdateItemsDB = value;
                RaisePropertyChanged(() => FunctionUpdateItemsDB);
            }
        }

        /// <summary>
        /// Applied by CreateNewItem to every fresh ModifiedItem. The first one is built in the
        /// constructor, before this can be set, so defaults apply from the next reset on.
        /// </summary>
        public Action<T> NewItemDefaultProperties
        {
            get { return _newItemDefaultProperties; }
            set
            {
                if (Equals(_newItemDefaultProperties, value))
                {
                    return;
                }

                _newItemDefaultProperties = value;
                RaisePropertyChanged(() => NewItemDefaultProperties);
            }
        }

        // The ObservableCollection to manage.
        private ObservableCollection<T> _items;
        // The CollectionView to manage some behaviours of the ObservableCollection.
        private ICollectionView _itemsView;
        // The item that is selected.
        private T _selectedItem;
        // The item that has been created to be added to the list.
        private T _modifiedElement;

        /// <summary>
        /// Backing fields for the hook properties; a null field means the hook is skipped.
        /// </summary>
        private Action<T> _onBeforeAddItemCommand;
        private Func<T, bool> _onCanAddItemCommand;
        private Action<T> _onAfterAddItemCommand;
        private Action<IList, T, List<T>> _onBeforeAddItemsCommand;
        private Func<IList, T, bool> _onCanAddItemsCommand;
        private Action<IList, T, List<T>> _onAfterAddItemsCommand;

        private Action<T, T> _onBeforeSaveItemCommand;
        private Func<T, bool> _onCanSaveItemCommand;
        private Action<T> _onAfterSaveItemCommand;

        private Action<T> _onBeforeDeleteItemCommand;
        private Func<T, bool> _onCanDeleteItemCommand;
        private Action<T> _onAfterDeleteItemCommand;

        private Action<T, T> _onBeforeChangeSelectedItemCommand;
        private Action<T, T> _onAfterChangeSelectedItemCommand;
        private Action<T> _onBeforeEditItemCommand;
        private Func<T, bool> _onCanEditItemCommand;
        private Action _onCancelEditItemCommand;

        private Action<List<T>> _onBeforeMoveUpItemsCommand;
        private Action<List<T>> _onAfterMoveUpItemsCommand;
        private Action<T, T> _onBeforeMoveUpItemCommand;
        private Action<T, T> _onAfterMoveUpItemCommand;
        private Action<List<T>> _onBeforeMoveDownItemsCommand;
        private Action<List<T>> _onAfterMoveDownItemsCommand;
        private Action<T, T> _onBeforeMoveDownItemCommand;
        private Action<T, T> _onAfterMoveDownItemCommand;

        private Action<List<T>> _onBeforeMoveTopItemsCommand;
        private Action<List<T>> _onAfterMoveTopItemsCommand;
        private Action<T, long> _onBeforeMoveTopItemCommand;
        private Action<T, long> _onAfterMoveTopItemCommand;
        private Action<List<T>> _onBeforeMoveBottomItemsCommand;
        private Action<List<T>, T> _onAfterMoveBottomItemsCommand;
        private Action<T, long> _onBeforeMoveBottomItemCommand;
        private Action<T, long> _onAfterMoveBottomItemCommand;

        private Action _onAfterChangeItemsCollectionCommand;

        /// <summary>
        /// Backing fields for the storage delegates, assigned once in the constructor.
        /// </summary>
        private Func<T, long> _functionAddItemDB;
        private Action<T> _functionUpdateItemDB;
        private Action<T> _functionDeleteItemDB;
        private Func<List<T>, long> _functionAddItemsDB;
        private Action<List<T>> _functionUpdateItemsDB;

        private Action<T> _newItemDefaultProperties;

        /// <summary>
        /// AddItemCommand, SaveItemCommand and DeleteItemCommand call the three single-item
        /// delegates with no null check, so those three must be supplied. Note that the optional
        /// bulk update comes before the optional bulk add in the parameter order.
        /// </summary>
        public ListItemsManager(ObservableCollection<T> Items
                                , Func<T, long> functionAddItemDB
                                , Action<T> functionUpdateItemDB
                                , Action<T> functionDeleteItemDB
                                , Action<List<T>> functionUpdatesItemsDB = null
                                , Func<List<T>, long> functionAddItemsDB = null)
        {
            // Assigned first, because the Items setter also builds ItemsView from the collection.
            this.Items = Items;
            FunctionAddItemDB = functionAddItemDB;
            FunctionUpdateItemDB = functionUpdateItemDB;
            FunctionDeleteItemDB = functionDeleteItemDB;
            // Without a bulk update, moved items are stored one by one.
            FunctionUpdateItemsDB = functionUpdatesItemsDB ?? (items => items.ForEach(FunctionUpdateItemDB));
            FunctionAddItemsDB = functionAddItemsDB;
            // Gives the edit fields an item to bind to from the start, so ModifiedItem is never
            // default(T) unless T is a type whose default is used.
            ModifiedItem = CreateNewItem();
        }

        /// <summary>
        /// ObservableCollection to handle.
        /// </summary>
        public ObservableCollection<T> Items
        {
            // Changing this collection resets the view too, but anything already holding the old
            // ItemsView keeps the old one.
            get { return _items; }
            set
            {
                // Assigning the same collection again does nothing, so ItemsView is not fetched
                // again.
                if (Equals(_items, value))
                {
                    return;
                }

                _items = value;

                // Initialize the ICollectionView to manage our ObservableCollection.
                ItemsView = CollectionViewSource.GetDefaultView(_items);
                // The default view is the one WPF controls bound to the collection use, so sorting
                // or filtering it shows in those controls.
                RaisePropertyChanged(() => Items);
            }
        }

        /// <summary>
        /// ICollectionView to handle behaviours related with Items like sort or filter.
        /// </summary>
        public ICollectionView ItemsView
        {
            // Normally set only by the Items setter.
            get { return _itemsView; }
            set
            {
                if (Equals(_itemsView, value))
                {
                    return;
                }

                _itemsView = value;
                RaisePropertyChanged(() => ItemsView);
            }
        }

        /// <summary>
        /// Item selected by user.
        /// </summary>
        public T SelectedItem
        {
            // The before-hook gets (new, old) and the after-hook gets (old, new). Changing the
            // selection always discards any edit in progress.
            get { return _selectedItem; }
            set
            {
                // Uses object.Equals, so if T overrides Equals, an equal but different instance
                // does not change the selection or fire the hooks.
                if (Equals(_selectedItem, value))
                {
                    return;
                }

                OnBeforeChangeSelectedItemCommand?.Invoke(value, _selectedItem);
                T oldSelectedItem = _selectedItem;

                // Any edit in progress is thrown away here, so ModifiedItem is a fresh item by the
                // time the after-hook runs.
                if (IsItemInEditMode)
                {
                    DisableEditModeSelectedItem();
                }

                // Set stores the value and raises PropertyChanged; the after-hook and a second
                // notification for the same property follow.
                Set(() => SelectedItem, ref _selectedItem, value);

                OnAfterChangeSelectedItemCommand?.Invoke(oldSelectedItem, value);

                RaisePropertyChanged(() => SelectedItem);
            }
        }

        /// <summary>
        /// Element used to populate edit textboxes.
        /// </summary>
        public T ModifiedItem
        {
            get { return _modifiedElement; }
            set
            {
                // Compares through the getter with object.Equals, so an equal value is ignored.
                if (Equals(ModifiedItem, value))
                {
                    return;
                }

                Set(ref _modifiedElement, value);
                RaisePropertyChanged(() => ModifiedItem);
            }
        }

        
        private bool _isItemInEditMode;

        /// <summary>
        /// Indicates whether the item selected is in edit mode or not.
        /// </summary>
        public bool IsItemInEditMode
        {
            get { return _isItemInEditMode; }
            set
            {
                // Only a real change of the flag is stored and notified.
                if (_isItemInEditMode == value)
                {
                    return;
                }

                Set(ref _isItemInEditMode, value);
                RaisePropertyChanged(() => IsItemInEditMode);
            }
        }

        #region Commands

        private RelayCommand _addItemCommand;

        /// <summary>
        /// The command is created on first access and cached in the field, so every binding shares
        /// one instance.
        /// </summary>
        public RelayCommand AddItemCommand
        {
            get
            {
                return _addItemCommand
                    ?? (_addItemCommand = new RelayCommand(() =>
                    {
                        // A new instance is built so the item placed in Items is never
                        // ModifiedItem itself, which the edit fields keep using.
                        T newItem = (T)Activator.CreateInstance(typeof(T));

                        // The edited values are carried from ModifiedItem onto newItem, which is
                        // what the hook and the add delegate see.
                        ObjectTools.CopyProperties(ModifiedItem, newItem);
                        OnBeforeAddItemCommand?.Invoke(newItem);

                        long result = FunctionAddItemDB(newItem);

                        // On a zero result nothing is added and ModifiedItem is left as it is, so
                        // the entered values stay available for another try.
                        if (result != 0)
                        {
                            Items.Add(newItem);
                            // Selecting the new item runs the selection hooks; if edit mode was
                            // on, the setter already resets ModifiedItem.
                            SelectedItem = newItem;

                            OnAfterAddItemCommand?.Invoke(newItem);

                            // Runs after the after-hook so that hook can still read the
                            // ModifiedItem values that were added.
                            DisableEditModeSelectedItem();
                        }

                        // Fires whether or not the insert succeeded.
                        OnAfterChangeItemsCollectionCommand?.Invoke();
                    }, () =>
                    {
                        return OnCanAddItemCommand != null ? OnCanAddItemCommand(ModifiedItem) : true;
                    }));
            }
        }

        private RelayCommand<IList> _addItemsCommand;

        public RelayCommand<IList> AddItemsCommand
        {
            get
            {
                return _addItemsCommand
                    ?? (_addItemsCommand = new RelayCommand<IList>((selectedItems) =>
                    {
                        // newItem serves only as a template handed to the hooks; it is stored only
                        // if the before-hook puts it in newItemsList.
                        T newItem = (T)Activator.CreateInstance(typeof(T));
                        List<T> newItemsList = new List<T>();

                        ObjectTools.CopyProperties(ModifiedItem, newItem);
                        OnBeforeAddItemsCommand?.Invoke(selectedItems, newItem, newItemsList);

                        // An empty list ends the command here, with no storage call and no change
                        // notification.
                        if(newItemsList.Count() > 0)
                        {
                            long result = 0;

                            // On the bulk path all items in the list are appended when the
                            // delegate returns nonzero; the list is not pruned item by item.
                            if (FunctionAddItemsDB != null)
                            {
                                result = FunctionAddItemsDB.Invoke(newItemsList);
                            }
                            else
                            {
                                // Without a bulk callback each item is stored one by one; an item
                                // whose insert fails (0) is left out, and the count of the stored
                                // ones is the result.
                                foreach (T item in newItemsList.ToList())
                                {
                                    if (FunctionAddItemDB.Invoke(item) == 0)
                                    {
                                        newItemsList.Remove(item);
                                    }
                                }
                                // Example: three items where the second insert returns 0 leaves
                                // two in the list, so result is 2 and only those two are appended.
                                result = newItemsList.Count;
                            }

                            if (result != 0)
                            {
                                foreach (T item in newItemsList)
                                {
                                    Items.Add(item);
                                }

                                // The first stored item becomes the selection, which also ends any
                                // edit mode through the SelectedItem setter.
                                SelectedItem = newItemsList.FirstOrDefault();

                                OnAfterAddItemsCommand?.Invoke(selectedItems, newItem, newItemsList);

                                DisableEditModeSelectedItem();
                            }

                            OnAfterChangeItemsCollectionCommand?.Invoke();
                        }

                    }, (selectedItems) =>
                    {
                        // Receives the command parameter, so the owner can enable or disable bulk
                        // add based on the current selection.
                        return OnCanAddItemsCommand != null ? OnCanAddItemsCommand(selectedItems, ModifiedItem) : true;
                    }));
            }
        }

        private RelayCommand<T> _editItemCommand;

        public RelayCommand<T> EditItemCommand
        {
            get
            {
                return _editItemCommand
                    ?? (_editItemCommand = new RelayCommand<T>((selectedItem) =>
                    {
                        OnBeforeEditItemCommand?.Invoke(selectedItem);

                        // Copies the item into ModifiedItem and turns edit mode on; SelectedItem
                        // is not changed here.
                        EnableEditModeSelectedItem(selectedItem);
                    }, (selectedItem) =>
                    {
                        // Editing is blocked while another edit is active, so an edit has to be
                        // saved or cancelled first.
                        return selectedItem != null && !IsItemInEditMode &&
                        (OnCanEditItemCommand != null ? OnCanEditItemCommand(selectedItem) : true);
                    }));
            }
        }

        private RelayCommand _cancelEditItemCommand;

        public RelayCommand CancelEditItemCommand
        {
            get
            {
                return _cancelEditItemCommand
                    ?? (_cancelEditItemCommand = new RelayCommand(() =>
                    {
                        // The hook runs before the reset so it still sees the edited values.
                        OnCancelEditItemCommand?.Invoke();
                        DisableEditModeSelectedItem();
                    }, () =>
                    {
                        // Outside edit mode, cancel is enabled under the same condition as adding,
                        // so it can clear values typed for a new item.
                        return IsItemInEditMode
                        || (ModifiedItem != null && (OnCanAddItemCommand != null ? OnCanAddItemCommand(ModifiedItem) : true));
                    }));
            }
        }

        private RelayCommand _saveItemCommand;

        public RelayCommand SaveItemCommand
        {
            get
            {
                return _saveItemCommand
                    ?? (_saveItemCommand = new RelayCommand(() =>
                    {
                        // The target is read once, so the hooks and the storage call all act on
                        // the same item. CanExecute does not look at SelectedItem, so it must be
                        // set before saving.
                        T selectItem = SelectedItem;

                        OnBeforeSaveItemCommand?.Invoke(ModifiedItem, selectItem);

                        // The edited values go onto the item that is already in Items, so the list
                        // shows them without replacing the entry.
                        ObjectTools.CopyProperties(ModifiedItem, selectItem);

                        // The result of the update is not checked; the edit mode ends either way.
                        FunctionUpdateItemDB(selectItem);

                        OnAfterSaveItemCommand?.Invoke(ModifiedItem);

                        DisableEditModeSelectedItem();
                        OnAfterChangeItemsCollectionCommand?.Invoke();
                    }, () =>
                    {
                        return OnCanSaveItemCommand != null ? OnCanSaveItemCommand(ModifiedItem) : true;
                    }));
            }
        }

        private RelayCommand<T> _deleteItemCommand;

        public RelayCommand<T> DeleteItemCommand
        {
            get
            {
                return _deleteItemCommand
                    ?? (_deleteItemCommand = new RelayCommand<T>((selectedItem) =>
                    {
                        OnBeforeDeleteItemCommand?.Invoke(selectedItem);

                        // The item leaves Items after the delete delegate has run, with no check
                        // of that delegate's outcome.
                        FunctionDeleteItemDB(selectedItem);
                        Items.Remove(selectedItem);

                        // Selection moves to the last remaining item, or to default(T) when the
                        // list is now empty.
                        SelectedItem = Items.LastOrDefault();

                        OnAfterDeleteItemCommand?.Invoke(selectedItem);
                        OnAfterChangeItemsCollectionCommand?.Invoke();
                    }, (selectedItem) =>
                    {
                        return selectedItem != null && (OnCanDeleteItemCommand != null ? OnCanDeleteItemCommand(selectedItem) : true);
                    }));
            }
        }

        private RelayCommand<T> _changeItemPropertiesCommand;

        public RelayCommand<T> ChangeItemPropertiesCommand
        {
            get
            {
                return _changeItemPropertiesCommand
                    ?? (_changeItemPropertiesCommand = new RelayCommand<T>(updatedElement =>
                    {
                        // Selecting the item ends any edit in progress, and then the item is
                        // stored as it is, without going through ModifiedItem or the save hooks.
                        SelectedItem = updatedElement;
                        FunctionUpdateItemDB(updatedElement);

                        OnAfterChangeItemsCollectionCommand?.Invoke();
                    }));
            }
        }

        private RelayCommand<IList> _moveUpSelectedItemsCommand;

        public RelayCommand<IList> MoveUpSelectedItemsCommand
        {
            get
            {
                return _moveUpSelectedItemsCommand
                    ?? (_moveUpSelectedItemsCommand = new RelayCommand<IList>((IList selection) =>
                    {
                        // Cast<T> throws InvalidCastException if the selection holds anything that
                        // is not a T.
                        var selectedItems = selection?.Cast<T>().ToList();

                        MoveUpItems(selectedItems);
                    }, (IList selection) =>
                    {
                        // Refusing a null or empty selection keeps MoveTopItems and
                        // MoveBottomItems away from First() on an empty list; the same check
                        // guards each of the move commands below.
                        return selection != null && selection.Count > 0;
                    }));
            }
        }

        private RelayCommand<IList> _moveDownSelectedItemsCommand;

        public RelayCommand<IList> MoveDownSelectedItemsCommand
        {
            get
            {
                return _moveDownSelectedItemsCommand
                    ?? (_moveDownSelectedItemsCommand = new RelayCommand<IList>((IList selection) =>
                    {
                        var selectedItems = selection?.Cast<T>().ToList();

                        MoveDownItems(selectedItems);
                    }, (IList selection) =>
                    {
                        return selection != null && selection.Count > 0;
                    }));
            }
        }

        private RelayCommand<IList> _moveTopSelectedItemsCommand;

        public RelayCommand<IList> MoveTopSelectedItemsCommand
        {
            get
            {
                return _moveTopSelectedItemsCommand
                    ?? (_moveTopSelectedItemsCommand = new RelayCommand<IList>((IList selection) =>
                    {
                        var selectedItems = selection?.Cast<T>().ToList();

                        MoveTopItems(selectedItems);
                    }, (IList selection) =>
                    {
                        return selection != null && selection.Count > 0;
                    }));
            }
        }

        private RelayCommand<IList> _moveBottomSelectedItemsCommand;

        public RelayCommand<IList> MoveBottomSelectedItemsCommand
        {
            get
            {
                return _moveBottomSelectedItemsCommand
                    ?? (_moveBottomSelectedItemsCommand = new RelayCommand<IList>((IList selection) =>
                    {
                        var selectedItems = selection?.Cast<T>().ToList();

                        MoveBottomItems(selectedItems);
                    }, (IList selection) =>
                    {
                        return selection != null && selection.Count > 0;
                    }));
            }
        }

        private RelayCommand<T> _textBoxCancelEditItemCommand;

        public RelayCommand<T> TextBoxCancelEditItemCommand
        {
            get
            {
                return _textBoxCancelEditItemCommand
                ?? (_textBoxCancelEditItemCommand = new RelayCommand<T>(modifiedItem =>
                {
                    // In edit mode the cancel goes through CancelEditItemCommand so its hook and
                    // CanExecute apply.
                    if (IsItemInEditMode)
                    {
                        if (CancelEditItemCommand.CanExecute(modifiedItem))
                        {
                            CancelEditItemCommand.Execute(modifiedItem);
                        }
                    }
                    else
                    {
                        // Outside edit mode the fields are cleared directly, without
                        // OnCancelEditItemCommand.
                        DisableEditModeSelectedItem();
                    }
                }));
            }
        }

        private RelayCommand<T> _textBoxSaveItemCommand;

        public RelayCommand<T> TextBoxSaveItemCommand
        {
            get
            {
                return _textBoxSaveItemCommand
                    ?? (_textBoxSaveItemCommand = new RelayCommand<T>(modifyItem =>
                    {
                        // One key binding serves both cases: while editing it saves the selected
                        // item, otherwise it adds ModifiedItem as a new item.
                        if (IsItemInEditMode)
                        {
                            // The parameter is passed on but the parameterless SaveItemCommand
                            // ignores it; it works from ModifiedItem and SelectedItem.
                            if (SaveItemCommand.CanExecute(modifyItem))
                            {
                                SaveItemCommand.Execute(modifyItem);
                            }
                        }
                        else
                        {
                            if (AddItemCommand.CanExecute(modifyItem))
                            {
                                AddItemCommand.Execute(modifyItem);
                            }
                        }
                    }));
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Create new item instance, apply default properties if they are asigned
        /// </summary>
        /// <returns></returns>
        private T CreateNewItem()
        {
            // Same parameterless construction used for added items, so T needs a public
            // parameterless constructor.
            T newItem = (T)Activator.CreateInstance(typeof(T));

            NewItemDefaultProperties?.Invoke(newItem);

            return newItem;
        }

        /// <summary>
        /// Copy to ModifiedItem (Edit WPF TextBoxes) SelectedItem (Datagrid) values.
        /// </summary>
        /// <param name="sourceElement"></param>
        private void EnableEditModeSelectedItem(T sourceElement)
        {
            // The values are copied into the existing ModifiedItem instance rather than replacing
            // it, so the setter never runs and no change would be noticed without the next line.
            ObjectTools.CopyProperties(sourceElement, ModifiedItem);

            RaisePropertyChanged("ModifiedItem");

            // Set last, so bindings to the flag see ModifiedItem already filled.
            IsItemInEditMode = true;
        }

        /// <summary>
        /// Clean the ModifiedItem (Edit WPF Textboxes).
        /// </summary>
        public void DisableEditModeSelectedItem()
        {
            // A new instance is assigned, which raises PropertyChanged through the setter; the
            // next line raises it once more.
            ModifiedItem = CreateNewItem();

            RaisePropertyChanged("ModifiedItem");

            // Cleared after the reset, so EditItemCommand can be used again.
            IsItemInEditMode = false;
        }

        /// <summary>
        /// Select first item of the list.
        /// </summary>
        /// <returns></returns>
        public T SelectFirst()
        {
            // With an empty list this selects default(T); the selection hooks run as for any
            // change.
            SelectedItem = Items.FirstOrDefault();

            return SelectedItem;
        }

        /// <summary>
        /// Moves each item one slot up, the one with the lowest index first; stops at the first item
        /// already at index 0, so later items in the list are left in place. Returns true when any item
        /// reached or started at the top. Items not found give IndexOf -1, which passes the check
        /// and makes ElementAt(-2) throw.
        /// </summary>
        public bool MoveUpItems(List<T> itemsToMove)
        {
            List<T> movedItems = new List<T>();

            OnBeforeMoveUpItemsCommand?.Invoke(itemsToMove);

            bool limitTop = false;

            // Sorting by current index and taking a snapshot means the top item moves first, so
            // each item only swaps with an unselected neighbour or one that has already moved.
            foreach (var item in itemsToMove.OrderBy(selected => Items.IndexOf(selected)).ToList())
            {
                var currentPosition = Items.IndexOf(item);

                if (currentPosition != 0)
                {
                    int newPosition = currentPosition - 1;

                    // The flag is set when the item lands on index 0, not only when it already
                    // started there.
                    if (newPosition == 0)
                    {
                        limitTop = true;
                    }

                    T itemToMovePosition = Items.ElementAt(newPosition);

                    OnBeforeMoveUpItemCommand?.Invoke(item, itemToMovePosition);
                    // Moving by one slot swaps the item with its neighbour, so both have new
                    // indexes.
                    Items.Move(currentPosition, newPosition);

                    // Example: [A,B,C,D] with C and D selected: C swaps with B giving [A,C,B,D],
                    // then D swaps with B giving [A,C,D,B]; movedItems ends as C, B, D without B
                    // twice.
                    if (!movedItems.Contains(item))
                    {
                        movedItems.Add(item);
                    }

                    if (!movedItems.Contains(itemToMovePosition))
                    {
                        movedItems.Add(itemToMovePosition);
                    }

                    OnAfterMoveUpItemCommand?.Invoke(item, itemToMovePosition);
                }
                else
                {
                    limitTop = true;
                    break;
                }
            }

            // FunctionUpdateItemsDB below gets movedItems, the items whose index changed.
            OnAfterMoveUpItemsCommand?.Invoke(itemsToMove);

            // FunctionUpdateItemsDB is optional in the constructor, which then stores the items
            // one by one. It is called even when nothing moved, with an empty list.
            FunctionUpdateItemsDB(movedItems);

            // Owners can use the result to tell that the selection has reached the top.
            return limitTop;
        }

        /// <summary>
        /// Mirror of MoveUpItems: each item moves one slot down, the one with the highest index
        /// first, so no item swaps with another selected item that has already moved; the loop
        /// stops at the first one already on the last index.
        /// </summary>
        public bool MoveDownItems(List<T> itemsToMove)
        {
            List<T> movedItems = new List<T>();

            OnBeforeMoveDownItemsCommand?.Invoke(itemsToMove);

            bool limitBottom = false;
            // Read once; moves do not change the count, so it stays valid through the loop.
            int limit = Items.Count;

            foreach (var item in itemsToMove.OrderByDescending(selected => Items.IndexOf(selected)).ToList())
            {
                var currentPosition = Items.IndexOf(item);

                // With an item not found, IndexOf gives -1, which passes this check and moves from
                // index -1.
                if (currentPosition != limit - 1)
                {
                    int newPosition = currentPosition + 1;

                    // The flag is set when the item lands on the last index as well as when it
                    // already started there.
                    if (newPosition == limit - 1)
                    {
                        limitBottom = true;
                    }
                    T itemToMovePosition = Items.ElementAt(newPosition);

                    OnBeforeMoveDownItemCommand?.Invoke(item, itemToMovePosition);
                    Items.Move(currentPosition, newPosition);

                    // Example: [A,B,C,D] with A and B selected: B swaps with C giving [A,C,B,D],
                    // then A swaps with C giving [C,A,B,D]; movedItems ends as B, C, A.
                    if (!movedItems.Contains(item))
                    {
                        movedItems.Add(item);
                    }

                    if (!movedItems.Contains(itemToMovePosition))
                    {
                        movedItems.Add(itemToMovePosition);
                    }

                    OnAfterMoveDownItemCommand?.Invoke(item, itemToMovePosition);
                }
                else
                {
                    limitBottom = true;
                    break;
                }
            }

            OnAfterMoveDownItemsCommand?.Invoke(itemsToMove);

            FunctionUpdateItemsDB(movedItems);

            // Owners can use the result to tell that the selection has reached the bottom.
            return limitBottom;
        }

        /// <summary>
        /// Shifts every selected item up by the lowest selected index, the item with the lowest
        /// index first, keeping their relative gaps. Example: selection at indexes 3 and 5 moves
        /// index 3 to 0 and then index 5 to 2. The list must be non-empty, because First() throws
        /// on an empty list.
        /// </summary>
        public void MoveTopItems(List<T> itemsToMove)
        {
            OnBeforeMoveTopItemsCommand?.Invoke(itemsToMove);

            // The lowest current index comes first, so moving it to 0 only shifts items before the
            // later ones, whose indexes stay unchanged.
            var orderedItems = itemsToMove.OrderBy(item => Items.IndexOf(item)).ToList();
            var firstSelected = Items.IndexOf(orderedItems.First());
            // Captured before any move, because it bounds the range of items that change index.
            var lastSelected = Items.IndexOf(orderedItems.Last());

            foreach (var item in orderedItems)
            {
                var currentPosition = Items.IndexOf(item);

                // Only the first item can hit this, and only when the lowest selected index is 0,
                // in which case nothing moves.
                if (currentPosition == 0)
                    break;

                // Each item keeps its distance from the lowest selected item, so gaps inside the
                // selection survive.
                var newPosition = currentPosition - firstSelected;

                OnBeforeMoveTopItemCommand?.Invoke(item, newPosition);
                Items.Move(currentPosition, newPosition);
                OnAfterMoveTopItemCommand?.Invoke(item, newPosition);
            }

            List<T> updatedItems = new List<T>();

            // Every item whose index changed lies between 0 and the old highest selected index.
            // Example: selection at 3 and 5 stores the 6 items at indexes 0 to 5.
            updatedItems = Items.Take(lastSelected + 1).ToList();

            OnAfterMoveTopItemsCommand?.Invoke(updatedItems);

            FunctionUpdateItemsDB(updatedItems);
        }

        /// <summary>
        /// Shifts every selected item down by the same offset, Count - 1 - the highest selected
        /// index, the item with the highest index first. Example: 10 items, selection at indexes 3
        /// and 5: offset 4, so index 5 moves to 9 and then index 3 to 7. Selection must be
        /// non-empty, because First() throws.
        /// </summary>
        public void MoveBottomItems(List<T> itemsToMove)
        {
            OnBeforeMoveBottomItemsCommand?.Invoke(itemsToMove);

            // Highest index first, so moving it to the end shifts only items that come after the
            // remaining selected ones.
            var orderedItems = itemsToMove.OrderByDescending(item => Items.IndexOf(item)).ToList();
            // Despite its name this holds the highest selected index, and lastSelected below holds
            // the lowest.
            var firstSelected = Items.IndexOf(orderedItems.First());
            T lastItem = orderedItems.Last();
            var lastSelected = Items.IndexOf(lastItem);

            // The offset is fixed from the highest selected index, so that item lands on the last
            // index.
            int bottomOffset = Items.Count - 1 - firstSelected;

            foreach (var item in orderedItems)
            {
                var currentPosition = Items.IndexOf(item);

                // Only the first item can hit this, and only when the highest selected item is
                // already last, in which case the offset is 0 and nothing moves.
                if (Items.Count - 1 == currentPosition)
                    break;

                var newPosition = currentPosition + bottomOffset;

                OnBeforeMoveBottomItemCommand?.Invoke(item, newPosition);
                Items.Move(currentPosition, newPosition);
                OnAfterMoveBottomItemCommand?.Invoke(item, newPosition);
            }

            List<T> updatedItems = new List<T>();

            // Takes the items from the lowest selected index before the move to the end, the only
            // range whose indexes changed. Example: 10 items with selection at 3 and 5 stores the
            // 7 items at indexes 3 to 9.
            updatedItems = Items.Skip(lastSelected).Take(Items.Count - lastSelected).ToList();

            OnAfterMoveBottomItemsCommand?.Invoke(updatedItems, lastItem);

            FunctionUpdateItemsDB(updatedItems);
        }

        #endregion
    }
}
