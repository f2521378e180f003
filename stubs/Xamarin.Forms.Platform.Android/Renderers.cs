// Stand-in for the Xamarin.Forms.Platform.Android renderer classes that 004's renderers and effect derive from
// (VisualElementRenderer, ViewRenderer, Entry/Editor/Picker/Label/Button/Switch/SearchBar renderers, FormsEditText,
// AppCompat.TabbedPageRenderer, PlatformEffect): a renderer made for an element (SetElement) makes its Android control
// and keeps it in step with the element (text, toggles, clicks), and attaches the element's effects.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using AView = global::Android.Views.View;
using AViewGroup = global::Android.Views.ViewGroup;
using AEditText = global::Android.Widget.EditText;
using ATextView = global::Android.Widget.TextView;
using AButton = global::Android.Widget.Button;
using ASwitch = global::Android.Widget.Switch;
using ASearchView = global::Android.Widget.SearchView;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement) { }
    }

    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }
        AView View { get; }
        AViewGroup ViewGroup { get; }
        event EventHandler<VisualElementChangedEventArgs> ElementChanged;
        event EventHandler<PropertyChangedEventArgs> ElementPropertyChanged;
        void SetElement(VisualElement element);
        SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint);
        void UpdateLayout();
    }

    public abstract class FormsViewGroup : AViewGroup
    {
        protected FormsViewGroup(Context context) : base(context) { }
        protected FormsViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer, IEffectControlProvider where TElement : VisualElement
    {
        event EventHandler<VisualElementChangedEventArgs> elementChanged;

        protected VisualElementRenderer(Context context) : base(context) { }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use VisualElementRenderer(Context) instead.")]
        protected VisualElementRenderer() : base(Forms.Context) { }

        protected VisualElementRenderer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public TElement Element { get; private set; }
        /// <summary>
        /// Setting AutoPackage or AutoTrack changes nothing in this stub; in Xamarin.Forms they
        /// decide whether the renderer makes its own packager for child renderers and its own
        /// tracker for the view's position and size.
        /// </summary>
        protected bool AutoPackage { get; set; } = true;
        protected bool AutoTrack { get; set; } = true;

        public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;
        public event EventHandler<PropertyChangedEventArgs> ElementPropertyChanged;

        VisualElement IVisualElementRenderer.Element => Element;
        AView IVisualElementRenderer.View => this;
        AViewGroup IVisualElementRenderer.ViewGroup => this;

        event EventHandler<VisualElementChangedEventArgs> IVisualElementRenderer.ElementChanged
        {
            add => elementChanged += value;
            remove => elementChanged -= value;
        }

        void IVisualElementRenderer.SetElement(VisualElement element)
        {
            if (element != null && !(element is TElement))
                throw new ArgumentException("Element is not of type " + typeof(TElement), nameof(element));
            SetElement((TElement)element);
        }

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null)
            {
                old.PropertyChanged -= OnPropertyChanged;
                old.EffectControlProvider = null;
            }
            Element = element;
            if (element != null)
                element.PropertyChanged += OnPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
            if (element != null)
                element.EffectControlProvider = this;
        }

        void OnPropertyChanged(object sender, PropertyChangedEventArgs e) => OnElementPropertyChanged(sender, e);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
            ElementChanged?.Invoke(this, e);
            elementChanged?.Invoke(this, new VisualElementChangedEventArgs(e.OldElement, e.NewElement));
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) => ElementPropertyChanged?.Invoke(this, e);

        /// <summary>
        /// Lays out nothing in this stub, while the Xamarin.Forms renderer lays out the renderers
        /// of the element's children here.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b) { }

        /// <summary>
        /// Returns the two constraints as the size without measuring anything, unlike
        /// Xamarin.Forms, which measures the Android view against the constraints.
        /// </summary>
        public virtual SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint) => new SizeRequest(new Size(widthConstraint, heightConstraint));

        /// <summary>
        /// Does nothing in this stub; in Xamarin.Forms it has the renderer's tracker update the
        /// view's position and size.
        /// </summary>
        public virtual void UpdateLayout() { }

        /// <summary>The view an effect attaches to as its Control (the native control of a ViewRenderer).</summary>
        internal virtual AView EffectControl => this;

        void IEffectControlProvider.RegisterEffect(Effect effect)
        {
            if (effect is PlatformEffect platformEffect)
            {
                platformEffect.SetContainer(this);
                platformEffect.SetControl(EffectControl);
                OnRegisterEffect(platformEffect);
            }
        }

        protected virtual void OnRegisterEffect(PlatformEffect effect) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                Element.PropertyChanged -= OnPropertyChanged;
                Element.EffectControlProvider = null;
            }
            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use ViewRenderer(Context) instead.")]
        protected ViewRenderer() { }

        public TNativeView Control { get; private set; }

        internal override AView EffectControl => (AView)Control ?? this;

        protected virtual TNativeView CreateNativeControl() => default;

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null) RemoveView(Control);
            Control = control;
            if (control != null) AddView(control);
        }

        /// <summary>Makes the native control for a first element (after raising ElementChanged), as the platform's
        /// renderers do.</summary>
        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                var control = CreateNativeControl();
                if (control != null) SetNativeControl(control);
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b) => Control?.Layout(0, 0, r - l, b - t);
    }

    public class FormsEditTextBase : AEditText
    {
        public FormsEditTextBase(Context context) : base(context) { }
    }

    public class FormsEditText : FormsEditTextBase
    {
        public FormsEditText(Context context) : base(context) { }
    }

    public abstract class EntryRendererBase<TControl> : ViewRenderer<Entry, TControl> where TControl : AView
    {
        bool syncing;

        protected EntryRendererBase(Context context) : base(context) { }

        protected abstract AEditText EditText { get; }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null || EditText == null) return;
            if (e.OldElement == null) EditText.TextChanged += (s, a) => { if (!syncing && Element != null) Element.SetValueFromRenderer(Entry.TextProperty, EditText.Text); };
            Sync();
            EditText.Hint = Element.Placeholder;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Entry.TextProperty.PropertyName) Sync();
            else if (e.PropertyName == Entry.PlaceholderProperty.PropertyName && EditText != null) EditText.Hint = Element.Placeholder;
        }

        void Sync()
        {
            if (EditText == null || EditText.Text == (Element.Text ?? "")) return;
            syncing = true;
            try { EditText.Text = Element.Text; } finally { syncing = false; }
        }
    }

    public class EntryRenderer : EntryRendererBase<FormsEditText>
    {
        public EntryRenderer(Context context) : base(context) { }
        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
        protected override AEditText EditText => Control;
    }

    public abstract class EditorRendererBase<TControl> : ViewRenderer<Editor, TControl> where TControl : AView
    {
        bool syncing;

        protected EditorRendererBase(Context context) : base(context) { }

        protected abstract AEditText EditText { get; }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null || EditText == null) return;
            if (e.OldElement == null) EditText.TextChanged += (s, a) => { if (!syncing && Element != null) Element.SetValueFromRenderer(Editor.TextProperty, EditText.Text); };
            Sync();
            EditText.Hint = Element.Placeholder;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only text changes reach the control here, unlike the Xamarin.Forms editor renderer,
            // which also updates the hint when Placeholder changes.
            if (e.PropertyName == Editor.TextProperty.PropertyName) Sync();
        }

        void Sync()
        {
            if (EditText == null || EditText.Text == (Element.Text ?? "")) return;
            syncing = true;
            try { EditText.Text = Element.Text; } finally { syncing = false; }
        }
    }

    public class EditorRenderer : EditorRendererBase<FormsEditText>
    {
        public EditorRenderer(Context context) : base(context) { }
        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
        protected override AEditText EditText => Control;
    }

    public class PickerRenderer : ViewRenderer<Picker, AEditText>
    {
        public PickerRenderer(Context context) : base(context) { }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use PickerRenderer(Context) instead.")]
        public PickerRenderer() { }

        /// <summary>
        /// Nothing opens when this control is tapped, so the stub only shows the selected item and
        /// the title; the Xamarin.Forms picker renderer shows a dialog for choosing an item and
        /// writes the choice back to SelectedIndex.
        /// </summary>
        protected override AEditText CreateNativeControl() => new AEditText(Context) { Focusable = false };

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null) Update();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Picker.SelectedIndexProperty.PropertyName || e.PropertyName == Picker.TitleProperty.PropertyName) Update();
        }

        void Update()
        {
            if (Control == null || Element == null) return;
            var index = Element.SelectedIndex;
            Control.Text = index >= 0 && index < Element.Items.Count ? Element.Items[index] : null;
            Control.Hint = Element.Title;
        }
    }

    public class LabelRenderer : ViewRenderer<Label, ATextView>
    {
        public LabelRenderer(Context context) : base(context) { }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use LabelRenderer(Context) instead.")]
        public LabelRenderer() { }

        protected override ATextView CreateNativeControl() => new ATextView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control != null) Control.Text = Element.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only Text is copied to the TextView here, unlike the Xamarin.Forms label renderer,
            // which also applies formatted text, font and colours.
            if (e.PropertyName == Label.TextProperty.PropertyName && Control != null) Control.Text = Element.Text;
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, AButton>
    {
        public ButtonRenderer(Context context) : base(context) { }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use ButtonRenderer(Context) instead.")]
        public ButtonRenderer() { }

        protected override AButton CreateNativeControl() => new AButton(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null || Control == null) return;
            if (e.OldElement == null) Control.Click += (s, a) => ((IButtonController)Element)?.SendClicked();
            Control.Text = Element.Text;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Button.TextProperty.PropertyName && Control != null) Control.Text = Element.Text;
        }
    }

    public class SwitchRenderer : ViewRenderer<Switch, ASwitch>
    {
        public SwitchRenderer(Context context) : base(context) { }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use SwitchRenderer(Context) instead.")]
        public SwitchRenderer() { }

        protected override ASwitch CreateNativeControl() => new ASwitch(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null || Control == null) return;
            if (e.OldElement == null) Control.Click += (s, a) => { Control.Toggle(); Element?.SetValueFromRenderer(Switch.IsToggledProperty, Control.Checked); };
            Control.Checked = Element.IsToggled;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Switch.IsToggledProperty.PropertyName && Control != null) Control.Checked = Element.IsToggled;
        }
    }

    public class SearchBarRenderer : ViewRenderer<SearchBar, ASearchView>
    {
        public SearchBarRenderer(Context context) : base(context) { }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use SearchBarRenderer(Context) instead.")]
        public SearchBarRenderer() { }

        protected override ASearchView CreateNativeControl() => new ASearchView(Context);

        /// <summary>
        /// Text moves only from the element to the SearchView in this stub; the Xamarin.Forms
        /// renderer also listens for query text changes and submits, updating Text and running the
        /// search command.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null || Control == null) return;
            Control.SetQuery(Element.Text, false);
            Control.QueryHint = Element.Placeholder;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == SearchBar.TextProperty.PropertyName && Control != null) Control.SetQuery(Element.Text, false);
        }
    }

    public abstract class PlatformEffect : PlatformEffect<AViewGroup, AView>
    {
        protected PlatformEffect() { }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    /// <summary>
    /// Makes no tabs and no views for the child pages, unlike the AppCompat Xamarin.Forms renderer,
    /// which builds a view pager with tabs or a bottom navigation bar for the pages.
    /// </summary>
    public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>
    {
        public TabbedPageRenderer(Context context) : base(context) { }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use TabbedPageRenderer(Context) instead.")]
        public TabbedPageRenderer() { }
    }
}
