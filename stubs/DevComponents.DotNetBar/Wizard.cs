// Stand-in for DevComponents.DotNetBar (a commercial Windows Forms control set that no package registry serves):
// the wizard, written from the members the CyraNia code calls. It shows one WizardPage at a time under a
// header with the page's title and description, above Back / Next / Finish / Cancel buttons.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Handles a page that has been displayed.</summary>
    public delegate void WizardPageChangeEventHandler(object sender, WizardPageChangeEventArgs e);

    /// <summary>Handles a page that is about to be displayed.</summary>
    public delegate void WizardCancelPageChangeEventHandler(object sender, WizardCancelPageChangeEventArgs e);

    /// <summary>Raised on a page after it has been displayed.</summary>
    public class WizardPageChangeEventArgs : EventArgs
    {
    }

    /// <summary>Raised on a page before it is displayed; Cancel keeps the current page.</summary>
    public class WizardCancelPageChangeEventArgs : CancelEventArgs
    {
    }

    /// <summary>
    /// A page of a Wizard. Its button states decide which wizard buttons show and work while it is
    /// displayed; left unset, Back works when a page comes before it, Next when one comes after it,
    /// and Finish on the last page.
    /// </summary>
    public class WizardPage : Panel
    {
        private readonly ElementStyle style = new ElementStyle();
        private readonly ElementStyle styleMouseDown = new ElementStyle();
        private readonly ElementStyle styleMouseOver = new ElementStyle();
        private string pageTitle;
        private string pageDescription;
        private eWizardButtonState? backEnabled, backVisible, nextEnabled, nextVisible, finishEnabled;

        public event WizardCancelPageChangeEventHandler BeforePageDisplayed;
        public event WizardPageChangeEventHandler AfterPageDisplayed;
        public event CancelEventHandler BackButtonClick;
        public event CancelEventHandler FinishButtonClick;

        public string PageTitle
        {
            get { return pageTitle; }
            set
            {
                pageTitle = value;
                Changed();
            }
        }

        public string PageDescription
        {
            get { return pageDescription; }
            set
            {
                pageDescription = value;
                Changed();
            }
        }

        public eWizardButtonState BackButtonEnabled
        {
            get { return State(backEnabled, Index > 0); }
            set { backEnabled = value; Changed(); }
        }

        public eWizardButtonState BackButtonVisible
        {
            get { return State(backVisible, true); }
            set { backVisible = value; Changed(); }
        }

        public eWizardButtonState NextButtonEnabled
        {
            get { return State(nextEnabled, Wizard != null && Index < Wizard.WizardPages.Count - 1); }
            set { nextEnabled = value; Changed(); }
        }

        public eWizardButtonState NextButtonVisible
        {
            get { return State(nextVisible, true); }
            set { nextVisible = value; Changed(); }
        }

        public eWizardButtonState FinishButtonEnabled
        {
            get { return State(finishEnabled, Wizard != null && Index == Wizard.WizardPages.Count - 1); }
            set { finishEnabled = value; Changed(); }
        }

        /// <summary>No page shows a help button, so these are kept as plain properties.</summary>
        public eWizardButtonState HelpButtonEnabled { get; set; }
        public eWizardButtonState HelpButtonVisible { get; set; }

        public bool AntiAlias { get; set; }
        public ElementStyle Style { get { return style; } }
        public ElementStyle StyleMouseDown { get { return styleMouseDown; } }
        public ElementStyle StyleMouseOver { get { return styleMouseOver; } }

        internal Wizard Wizard;

        private int Index
        {
            get { return Wizard == null ? -1 : Wizard.WizardPages.IndexOf(this); }
        }

        internal bool OnBeforePageDisplayed()
        {
            var e = new WizardCancelPageChangeEventArgs();
            var handler = BeforePageDisplayed;
            if (handler != null)
                handler(this, e);
            return !e.Cancel;
        }

        internal void OnAfterPageDisplayed()
        {
            var handler = AfterPageDisplayed;
            if (handler != null)
                handler(this, new WizardPageChangeEventArgs());
        }

        /// <summary>Raises BackButtonClick and returns false when a handler cancelled it.</summary>
        internal bool OnBackButtonClick()
        {
            return Raise(BackButtonClick);
        }

        internal void OnFinishButtonClick()
        {
            Raise(FinishButtonClick);
        }

        private bool Raise(CancelEventHandler handler)
        {
            var e = new CancelEventArgs();
            if (handler != null)
                handler(this, e);
            return !e.Cancel;
        }

        private static eWizardButtonState State(eWizardButtonState? value, bool byDefault)
        {
            return value ?? (byDefault ? eWizardButtonState.True : eWizardButtonState.False);
        }

        private void Changed()
        {
            if (Wizard != null)
                Wizard.UpdatePage();
        }
    }

    /// <summary>The pages of a Wizard, in the order Next and Back walk them.</summary>
    public class WizardPageCollection : Collection<WizardPage>
    {
        private readonly Wizard wizard;

        internal WizardPageCollection(Wizard wizard)
        {
            this.wizard = wizard;
        }

        public void AddRange(WizardPage[] pages)
        {
            foreach (var page in pages)
                Add(page);
        }

        protected override void InsertItem(int index, WizardPage item)
        {
            base.InsertItem(index, item);
            wizard.PageAdded(item);
        }
    }

    /// <summary>
    /// Shows one page at a time. Moving to a page raises its BeforePageDisplayed (cancelling keeps
    /// the current page) and, once shown, its AfterPageDisplayed. Back raises the page's
    /// BackButtonClick and, unless cancelled, moves to the page before; Next moves to the page after;
    /// Finish raises the page's FinishButtonClick; Cancel raises CancelButtonClick.
    /// </summary>
    public class Wizard : Control
    {
        private const int HeaderHeight = 64;
        private const int FooterHeight = 50;
        private readonly WizardPageCollection wizardPages;
        private readonly ElementStyle headerStyle = new ElementStyle();
        private readonly ElementStyle footerStyle = new ElementStyle();
        private readonly Button backButton = new Button { Text = "< Back" };
        private readonly Button nextButton = new Button { Text = "Next >" };
        private readonly Button finishButton = new Button { Text = "Finish" };
        private readonly Button cancelButton = new Button { Text = "Cancel" };
        private WizardPage selectedPage;
        private Image headerImage;

        public Wizard()
        {
            wizardPages = new WizardPageCollection(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            backButton.Click += (sender, e) => Back();
            nextButton.Click += (sender, e) => NavigateNext();
            finishButton.Click += (sender, e) =>
            {
                if (selectedPage != null)
                    selectedPage.OnFinishButtonClick();
            };
            cancelButton.Click += (sender, e) =>
            {
                var handler = CancelButtonClick;
                if (handler != null)
                    handler(this, new CancelEventArgs());
            };
            Controls.AddRange(new Control[] { backButton, nextButton, finishButton, cancelButton });
        }

        public event CancelEventHandler CancelButtonClick;

        public WizardPageCollection WizardPages { get { return wizardPages; } }

        /// <summary>The displayed page; setting it moves to that page.</summary>
        public WizardPage SelectedPage
        {
            get { return selectedPage; }
            set { ShowPage(value); }
        }

        public string CancelButtonText
        {
            get { return cancelButton.Text; }
            set { cancelButton.Text = value; }
        }

        public Image HeaderImage
        {
            get { return headerImage; }
            set
            {
                headerImage = value;
                Invalidate();
            }
        }

        public Font HeaderCaptionFont { get; set; }
        public Font HeaderDescriptionFont { get; set; }
        public int HeaderDescriptionIndent { get; set; }
        public ElementStyle HeaderStyle { get { return headerStyle; } }
        public ElementStyle FooterStyle { get { return footerStyle; } }
        public int FinishButtonTabIndex { get; set; }
        public string LicenseKey { get; set; }

        /// <summary>Moves to the page after the displayed one, whatever the Next button shows.</summary>
        public void NavigateNext()
        {
            var index = wizardPages.IndexOf(selectedPage);
            if (index + 1 < wizardPages.Count)
                ShowPage(wizardPages[index + 1]);
        }

        internal void PageAdded(WizardPage page)
        {
            page.Wizard = this;
            page.Visible = selectedPage == null;
            if (selectedPage == null)
                selectedPage = page;
            Controls.Add(page);
            UpdatePage();
        }

        /// <summary>Shows the displayed page's title, description and button states.</summary>
        internal void UpdatePage()
        {
            var page = selectedPage;
            if (page != null)
            {
                backButton.Visible = page.BackButtonVisible == eWizardButtonState.True;
                backButton.Enabled = page.BackButtonEnabled == eWizardButtonState.True;
                nextButton.Visible = page.NextButtonVisible == eWizardButtonState.True;
                nextButton.Enabled = page.NextButtonEnabled == eWizardButtonState.True;
                finishButton.Enabled = page.FinishButtonEnabled == eWizardButtonState.True;
            }
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            var top = ClientSize.Height - FooterHeight + (FooterHeight - 23) / 2;
            var right = ClientSize.Width - 10;
            foreach (var button in new[] { cancelButton, finishButton, nextButton, backButton })
            {
                right -= 75;
                button.SetBounds(right, top, 75, 23);
                right -= button == finishButton ? 12 : 4;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var header = new Rectangle(0, 0, ClientSize.Width, HeaderHeight);
            using (var brush = new SolidBrush(headerStyle.BackColor.IsEmpty ? SystemColors.Window : headerStyle.BackColor))
                e.Graphics.FillRectangle(brush, header);
            ControlPaint.DrawBorder3D(e.Graphics, 0, HeaderHeight - 2, ClientSize.Width, 2, Border3DStyle.Etched, Border3DSide.Top);
            ControlPaint.DrawBorder3D(e.Graphics, 0, ClientSize.Height - FooterHeight, ClientSize.Width, 2, Border3DStyle.Etched, Border3DSide.Top);

            var textRight = header.Width - 10;
            if (headerImage != null)
            {
                var height = Math.Min(headerImage.Height, HeaderHeight - 8);
                var width = headerImage.Width * height / Math.Max(1, headerImage.Height);
                textRight -= width + 10;
                e.Graphics.DrawImage(headerImage, new Rectangle(header.Width - width - 6, (HeaderHeight - height) / 2, width, height));
            }
            if (selectedPage == null)
                return;
            var captionFont = HeaderCaptionFont ?? Font;
            var captionHeight = captionFont.Height + 2;
            TextRenderer.DrawText(e.Graphics, selectedPage.PageTitle, captionFont,
                new Rectangle(10, 8, textRight - 10, captionHeight), ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            var descriptionLeft = 10 + HeaderDescriptionIndent;
            TextRenderer.DrawText(e.Graphics, selectedPage.PageDescription, HeaderDescriptionFont ?? Font,
                new Rectangle(descriptionLeft, 12 + captionHeight, textRight - descriptionLeft, HeaderHeight - 16 - captionHeight), ForeColor,
                TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
        }

        private void Back()
        {
            if (selectedPage == null || !selectedPage.OnBackButtonClick())
                return;
            var index = wizardPages.IndexOf(selectedPage);
            if (index > 0)
                ShowPage(wizardPages[index - 1]);
        }

        private void ShowPage(WizardPage page)
        {
            if (page == null || page == selectedPage || !page.OnBeforePageDisplayed())
                return;
            var old = selectedPage;
            selectedPage = page;
            page.Visible = true;
            page.BringToFront();
            if (old != null)
                old.Visible = false;
            UpdatePage();
            // Paints the new page before its handlers run, as they may work for a while.
            Application.DoEvents();
            page.OnAfterPageDisplayed();
        }
    }
}
