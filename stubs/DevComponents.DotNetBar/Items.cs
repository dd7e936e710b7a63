// Stand-in for DevComponents.DotNetBar (a commercial Windows Forms control set that no package registry serves):
// items, commands and the ribbon bar that shows button items as buttons, written from the members the
// CyraNia code calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Something a command can be run for; the command's handlers get it as sender.</summary>
    public interface ICommandSource
    {
        object CommandParameter { get; }
    }

    /// <summary>A command that items are bound to.</summary>
    public interface ICommand
    {
        /// <summary>Runs the command for <paramref name="source"/>.</summary>
        void Execute(ICommandSource source);
    }

    /// <summary>
    /// A command: Execute raises Executed, and Enabled enables or disables every button item bound to
    /// it.
    /// </summary>
    public class Command : Component, ICommand
    {
        private readonly List<ButtonItem> items = new List<ButtonItem>();
        private bool enabled = true;

        public Command(IContainer container)
        {
            container.Add(this);
        }

        public event EventHandler Executed;

        public string Name { get; set; }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                foreach (var item in items)
                    item.Enabled = value;
            }
        }

        /// <summary>Raises Executed with the command itself as sender.</summary>
        public void Execute()
        {
            OnExecuted(this);
        }

        void ICommand.Execute(ICommandSource source)
        {
            OnExecuted(source);
        }

        internal void Bind(ButtonItem item, bool bind)
        {
            if (bind)
                items.Add(item);
            else
                items.Remove(item);
        }

        private void OnExecuted(object sender)
        {
            var handler = Executed;
            if (handler != null)
                handler(sender, EventArgs.Empty);
        }
    }

    /// <summary>An item shown by a RibbonBar or a Bar.</summary>
    public abstract class BaseItem
    {
        private readonly ShortcutsCollection shortcuts = new ShortcutsCollection();
        private string text;
        private bool enabled = true;

        public string Name { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                OnChanged();
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                OnChanged();
            }
        }

        /// <summary>Shown next to the item when keys are hinted; only changes looks.</summary>
        public string KeyTips { get; set; }

        /// <summary>The keys that click the item in an Office2007Form.</summary>
        public ShortcutsCollection Shortcuts { get { return shortcuts; } }

        public virtual AccessibleObject AccessibleObject
        {
            get { return new AccessibleObject(); }
        }

        /// <summary>False while the item is hidden from its container.</summary>
        internal bool Visible = true;

        /// <summary>The control the item sits in.</summary>
        internal Control Container;

        /// <summary>Called when Text or Enabled changes, to show the change.</summary>
        protected virtual void OnChanged()
        {
            if (Container != null)
                Container.Invalidate(true);
        }
    }

    /// <summary>
    /// A button with text and image. In a RibbonBar it is shown as a Button; a click runs its Command
    /// with the item as source.
    /// </summary>
    public class ButtonItem : BaseItem, ICommandSource
    {
        private readonly Button button = new Button();
        private ICommand command;
        private Image image;

        public ButtonItem()
        {
            button.TextImageRelation = TextImageRelation.ImageAboveText;
            button.ImageAlign = ContentAlignment.TopCenter;
            button.TextAlign = ContentAlignment.BottomCenter;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.Click += (sender, e) => PerformClick();
        }

        public ICommand Command
        {
            get { return command; }
            set
            {
                var old = command as Command;
                if (old != null)
                    old.Bind(this, false);
                command = value;
                var bound = command as Command;
                if (bound != null)
                    bound.Bind(this, true);
            }
        }

        public object CommandParameter { get; set; }

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                OnChanged();
            }
        }

        public eImagePosition ImagePosition { get; set; }
        public eButtonStyle ButtonStyle { get; set; }
        /// <summary>Only changes looks.</summary>
        public Size ImageFixedSize { get; set; }
        public int SubItemsExpandWidth { get; set; }

        public override AccessibleObject AccessibleObject
        {
            get { return button.AccessibilityObject; }
        }

        /// <summary>The Button that shows the item in a RibbonBar.</summary>
        internal Button Button { get { return button; } }

        /// <summary>Runs the Command for this item when the item is enabled.</summary>
        internal void PerformClick()
        {
            if (Enabled && command != null)
                command.Execute(this);
        }

        protected override void OnChanged()
        {
            button.Text = Text;
            button.Enabled = Enabled;
            button.Image = image;
        }
    }

    /// <summary>The items of a RibbonBar or a Bar; it tells its owner of every change.</summary>
    public class SubItemsCollection : Collection<BaseItem>
    {
        private readonly Action<BaseItem, bool> changed;

        internal SubItemsCollection(Action<BaseItem, bool> changed)
        {
            this.changed = changed;
        }

        public void AddRange(BaseItem[] items)
        {
            foreach (var item in items)
                Add(item);
        }

        protected override void InsertItem(int index, BaseItem item)
        {
            base.InsertItem(index, item);
            changed(item, true);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            changed(item, false);
        }
    }

    /// <summary>A list of keyboard shortcuts.</summary>
    public class ShortcutsCollection : Collection<eShortcut>
    {
        public void AddRange(eShortcut[] shortcuts)
        {
            foreach (var shortcut in shortcuts)
                Add(shortcut);
        }
    }

    /// <summary>A row of button items, each shown as a button of equal width.</summary>
    public class RibbonBar : Control
    {
        private readonly SubItemsCollection items;
        private readonly ElementStyle backgroundStyle = new ElementStyle();
        private readonly ElementStyle backgroundMouseOverStyle = new ElementStyle();
        private readonly ElementStyle titleStyle = new ElementStyle();
        private readonly ElementStyle titleStyleMouseOver = new ElementStyle();

        public RibbonBar()
        {
            items = new SubItemsCollection(ItemsChanged);
        }

        public SubItemsCollection Items { get { return items; } }

        public bool AutoOverflowEnabled { get; set; }
        public bool ContainerControlProcessDialogKey { get; set; }
        public bool TitleVisible { get; set; }
        public string LicenseKey { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public ElementStyle BackgroundStyle { get { return backgroundStyle; } }
        public ElementStyle BackgroundMouseOverStyle { get { return backgroundMouseOverStyle; } }
        public ElementStyle TitleStyle { get { return titleStyle; } }
        public ElementStyle TitleStyleMouseOver { get { return titleStyleMouseOver; } }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            var buttons = items.OfType<ButtonItem>().Select(item => item.Button).ToList();
            for (var i = 0; i < buttons.Count; i++)
            {
                var left = ClientSize.Width * i / buttons.Count;
                var right = ClientSize.Width * (i + 1) / buttons.Count;
                buttons[i].SetBounds(left, 0, right - left, ClientSize.Height);
            }
        }

        private void ItemsChanged(BaseItem item, bool added)
        {
            item.Container = added ? this : null;
            var buttonItem = item as ButtonItem;
            if (buttonItem != null)
            {
                if (added)
                    Controls.Add(buttonItem.Button);
                else
                    Controls.Remove(buttonItem.Button);
            }
            PerformLayout();
        }
    }
}
