/*
 * Declares the WPF side of a text editor control: a large set of dependency properties for the
 * gutter, user margin, line numbers, outlining, caret and selection colours, plus the private
 * state used by code completion, search, dragging and the vertical split editor. Property changes
 * reach static callbacks, which cast the sender back to TextEditor and call instance methods, most
 * of them followed by UpdateChildSplitEditorProperties. The static constructor overrides style,
 * focus and font metadata for the type. The instance constructor builds each editing subsystem
 * through its Create* method and wires the drag, cursor and formatting-mode handlers.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Printing;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using VelneNo.Syntax;
using Point = System.Drawing.Point;
using Timer = System.Timers.Timer;
using Clipboard = System.Windows.Clipboard;
using FontFamily = System.Windows.Media.FontFamily;
using VelneNo.Common;

namespace VelneNo.Editor.Wpf
{
    using System.Windows.Interop;

    [Localizability(LocalizationCategory.Text)]
    [System.Windows.Markup.ContentProperty("Text")]
    public partial class TextEditor : Control, INotifier, ISearch, ITextSearch
    {
        /// <summary>
        /// Backing delegate for the ModifyTextDisplay event; the explicit add/remove accessors
        /// combine into it, so it is null while nobody is subscribed.
        /// </summary>
        private EventHandler<ModifyTextDisplayEventArgs> ModifyTextDisplayEvent;
        /// <summary>
        /// Stays null until GutterImages is first read.
        /// </summary>
        private ImageSourceCollection _gutterImages;
        public ImageSourceCollection GutterImages
        {
            get
            {
                // On first access the collection is created and the change handler is attached
                // before LoadDefaultGutterImages runs, so any change made while loading the
                // defaults already reaches GutterImages_CollectionChanged.
                if (_gutterImages == null)
                {
                    _gutterImages = new ImageSourceCollection();
                    _gutterImages.CollectionChanged += GutterImages_CollectionChanged;
                    LoadDefaultGutterImages();
                }
                return _gutterImages;
            }
        }

        /// <summary>
        /// Any add, remove, replace or reset of a gutter image repaints the editor, then calls
        /// UpdateChildSplitEditorProperties.
        /// </summary>
        private void GutterImages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Invalidate();
            UpdateChildSplitEditorProperties();
        }

        /// <summary>
        /// Defaults to null and registers no change callback, so setting it does not itself trigger
        /// a repaint through the metadata.
        /// </summary>
        public static readonly DependencyProperty BookmarkImageSourceProperty = DependencyProperty.Register(
            "BookmarkImageSource",
            typeof(ImageSource), typeof(TextEditor),
            new UIPropertyMetadata(null)
        );

        /// <summary>
        /// Plain CLR wrapper; XAML and bindings call GetValue and SetValue directly, so extra logic
        /// placed in these accessors would be skipped for them.
        /// </summary>
        public ImageSource BookmarkImageSource
        {
            set { SetValue(TextEditor.BookmarkImageSourceProperty, value); }
            get { return (ImageSource)GetValue(TextEditor.BookmarkImageSourceProperty); }
        }

        /// <summary>
        /// Explicit accessors that forward to the private ModifyTextDisplayEvent field.
        /// </summary>
        public event EventHandler<ModifyTextDisplayEventArgs> ModifyTextDisplay
        {
            add
            {
                ModifyTextDisplayEvent += value;
            }
            remove
            {
                ModifyTextDisplayEvent -= value;
            }
        }

        /// <summary>
        /// The null check is needed because invoking a delegate with no subscribers would throw a
        /// NullReferenceException.
        /// </summary>
        internal void InvokeModifyTextDisplay(ModifyTextDisplayEventArgs e)
        {
            if (ModifyTextDisplayEvent != null)
                ModifyTextDisplayEvent(this, e);
        }

        /// <summary>
        /// Hidden by default; each change runs OnLineNumbersVisibleChanged and then
        /// UpdateChildSplitEditorProperties.
        /// </summary>
        public static readonly DependencyProperty LineNumbersVisibleProperty =
            DependencyProperty.Register("LineNumbersVisible",
                typeof(bool), typeof(TextEditor),
                new UIPropertyMetadata(
                    false, LineNumbersVisiblePropertyChanged
                    ));

        public bool LineNumbersVisible
        {
            get
            {
                return (bool)GetValue(LineNumbersVisibleProperty);
            }
            set
            {
                SetValue(LineNumbersVisibleProperty, value);
            }
        }

        /// <summary>
        /// WPF passes the instance whose value changed as d; the property is registered with
        /// TextEditor as owner, so the cast holds.
        /// </summary>
        static void LineNumbersVisiblePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TextEditor)d).OnLineNumbersVisibleChanged();
            ((TextEditor)d).UpdateChildSplitEditorProperties();
        }

        /// <summary>
        /// Hidden by default; changes go through OnGutterPropertiesChanged rather than a dedicated
        /// handler.
        /// </summary>
        public static readonly DependencyProperty UserMarginVisibleProperty =
            DependencyProperty.Register("UserMarginVisible",
                typeof(bool), typeof(TextEditor),
                new UIPropertyMetadata(
                    false, UserMarginVisiblePropertyChanged
                    ));

        public bool UserMarginVisible
        {
            get
            {
                return (bool)GetValue(UserMarginVisibleProperty);
            }
            set
            {
                SetValue(UserMarginVisibleProperty, value);
            }
        }

        /// <summary>
        /// Same two-step handling as UserMarginTextPropertyChanged: recompute the gutter, then call
        /// UpdateChildSplitEditorProperties.
        /// </summary>
        static void UserMarginVisiblePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TextEditor)d).OnGutterPropertiesChanged();
            ((TextEditor)d).UpdateChildSplitEditorProperties();
        }

        /// <summary>
        /// Defaults to null; a change to the text reruns the same gutter update as toggling the
        /// margin.
        /// </summary>
        public static readonly DependencyProperty UserMarginTextProperty =
            DependencyProperty.Register("UserMarginText",
                typeof(string), typeof(TextEditor),
                new UIPropertyMetadata(
                    null, UserMarginTextPropertyChanged
                    ));

        public string UserMarginText
        {
            get
            {
                return (string)GetValue(UserMarginTextProperty);
            }
            set
            {
                SetValue(UserMarginTextProperty, value);
            }
        }

        /// <summary>
        /// A change in the margin text may alter how the gutter is laid out, so it shares the
        /// gutter-properties path.
        /// </summary>
        static void UserMarginTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TextEditor)d).OnGutterPropertiesChanged();
            ((TextEditor)d).UpdateChildSplitEditorProperties();
        }

        /// <summary>
        /// Registered with no CLR wrapper in this part; the gutter starts visible.
        /// </summary>
        public static readonly DependencyProperty GutterVisibleProperty =
            DependencyProperty.Register("GutterVisible",
                typeof(bool), typeof(TextEditor),
                new UIPropertyMetadata(
                    true, GutterVisiblePropertyChanged
                    ));

        /// <summary>
        /// Line modificators start visible; the change goes to
        /// LineModificatorsVisiblePropertyChanged.
        /// </summary>
        public static readonly DependencyProperty LineModificatorsVisibleProperty =
            DependencyProperty.Register("LineModificatorsVisible",
                typeof(bool), typeof(TextEditor),
                new UIPropertyMetadata(
                    true, LineModificatorsVisiblePropertyChanged
                    ));

        /// <summary>
        /// Widths and margins below are in WPF device-independent units (1/96 inch): gutter 17,
        /// user margin 80, line modificator 6.
        /// </summary>
        public static readonly DependencyProperty GutterWidthProperty =
            DependencyProperty.Register("GutterWidth",
                typeof(double), typeof(TextEditor),
                new UIPropertyMetadata(
                    17d,
                    GutterWidthPropertyChanged
                    ));

        public static readonly DependencyProperty UserMarginWidthProperty =
            DependencyProperty.Register("UserMarginWidth",
                typeof(double), typeof(TextEditor),
                new UIPropertyMetadata(
                    80d,
                    UserMarginWidthPropertyChanged
                    ));

        public static readonly DependencyProperty LineModificatorWidthProperty =
            DependencyProperty.Register("LineModificatorWidth",
                typeof(double), typeof(TextEditor),
                new UIPropertyMetadata(
                    6d,
                    LineModificatorWidthPropertyChanged
                    ));

        /// <summary>
        /// new Thickness(2d) applies 2 units to each of the four sides.
        /// </summary>
        public static readonly DependencyProperty LineModificatorPaddingProperty =
            DependencyProperty.Register("LineModificatorPadding",
                typeof(Thickness), typeof(TextEditor),
                new UIPropertyMetadata(
                    new Thickness(2d),
                    LineModificatorPaddingPropertyChanged
                    ));

        public static readonly DependencyProperty UserMarginPaddingProperty =
            DependencyProperty.Register("UserMarginPadding",
                typeof(Thickness), typeof(TextEditor),
                new UIPropertyMetadata(
                    new Thickness(2d),
                    UserMarginPaddingPropertyChanged
                    ));

        /// <summary>
        /// The default Pen is a single object created once for the type and shared by every editor
        /// that does not set its own pen; it draws a 1-unit mid-grey line.
        /// </summary>
        public static readonly DependencyProperty ContentDividerPenProperty =
            DependencyProperty.Register("ContentDividerPen",
                typeof(Pen), typeof(TextEditor),
                new UIPropertyMetadata(
                    new Pen(new SolidColorBrush(Color.FromRgb(128, 128, 128)), 1d),
                    ContentDividerPenPropertyChanged
                    ));

        /// <summary>
        /// Content dividers start hidden.
        /// </summary>
        public static readonly DependencyProperty ContentDividersVisibleProperty =
            DependencyProperty.Register("ContentDividersVisible",
                typeof(bool), typeof(TextEditor),
                new UIPropertyMetadata(
                    false, ContentDividersVisiblePropertyChanged
                    ));

        /// <summary>
        /// Default gaps: 2 units right of the gutter, 20 right and 7 left of the line numbers.
        /// </summary>
        public static readonly DependencyProperty GutterRightMarginProperty =
            DependencyProperty.Register("GutterRightMargin",
                typeof(double), typeof(TextEditor),
                new UIPropertyMetadata(
                    2d,
                    GutterRightMarginPropertyChanged
                    ));

        public static readonly DependencyProperty LineNumbersRightMarginProperty =
            DependencyProperty.Register("LineNumbersRightMargin",
                typeof(double), typeof(TextEditor),
                new UIPropertyMetadata(
                    20d,
                    LineNumbersRightMarginPropertyChanged
                    ));

        public static readonly DependencyProperty LineNumbersLeftMarginProperty =
            DependencyProperty.Register("LineNumbersLeftMargin",
                typeof(double), typeof(TextEditor),
                new UIPropertyMetadata(
                    7d,
                    LineNumbersLeftMarginPropertyChanged
                    ));

        /// <summary>
        /// Line numbers are right-aligned by default, so numbers of different digit counts line up
        /// on their last digit.
        /// </summary>
        public static readonly DependencyProperty LineNumbersHorizontalAlignmentProperty =
            DependencyProperty.Register("LineNumbersHorizontalAlignment",
                typeof(TextAlignment), typeof(TextEditor),
                new UIPropertyMetadata(
                    TextAlignment.Right,
                    LineNumbersHorizontalAlignmentPropertyChanged
                    ));

        /// <summary>
        /// Like the other brush defaults here, each default brush is one shared instance per
        /// property, not one per editor.
        /// </summary>
        public static readonly DependencyProperty GutterBrushProperty =
            DependencyProperty.Register("GutterBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(240, 240, 240)),
                    GutterBrushPropertyChanged
                    ));

        public static readonly DependencyProperty OutliningLineBrushProperty =
            DependencyProperty.Register("OutliningLineBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(165, 165, 165)),
                    OutliningLineBrushPropertyChanged
                    ));

        public static readonly DependencyProperty OutliningGlyphBrushProperty =
            DependencyProperty.Register("OutliningGlyphBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(85, 85, 85)),
                    OutliningGlyphBrushPropertyChanged
                    ));

        public static readonly DependencyProperty OutliningFillExpandedBrushProperty =
            DependencyProperty.Register("OutliningFillExpandedBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(255, 255, 255)),
                    OutliningFillExpandedBrushPropertyChanged
                    ));

        public static readonly DependencyProperty OutliningFillCollapsedBrushProperty =
            DependencyProperty.Register("OutliningFillCollapsedBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(233, 233, 233)),
                    OutliningFillCollapsedBrushPropertyChanged
                    ));

        /// <summary>
        /// Two line modificator colours: one for changed lines and one for saved lines.
        /// </summary>
        public static readonly DependencyProperty LineModificatorChangedBrushProperty =
            DependencyProperty.Register("LineModificatorChangedBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(255, 216, 0)),
                    LineModificatorChangedBrushPropertyChanged
                    ));

        public static readonly DependencyProperty LineModificatorSavedBrushProperty =
            DependencyProperty.Register("LineModificatorSavedBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(21, 194, 60)),
                    LineModificatorSavedBrushPropertyChanged
                    ));

        public static readonly DependencyProperty CaretBrushProperty =
            DependencyProperty.Register("CaretBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Colors.Black),
                    CaretBrushPropertyChanged
                    ));

        /// <summary>
        /// Alpha 110 of 255 makes the overwrite caret a translucent black, unlike the opaque black
        /// default of CaretBrush.
        /// </summary>
        public static readonly DependencyProperty OverwriteCaretBrushProperty =
            DependencyProperty.Register("OverwriteCaretBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromArgb(110, 0, 0, 0)),
                    OverwriteCaretBrushPropertyChanged
                    ));

        /// <summary>
        /// Null by default and registered without a change callback, unlike the other pens.
        /// </summary>
        public static readonly DependencyProperty ErrorUnderlinePenProperty =
            DependencyProperty.Register("ErrorUnderlinePen",
                typeof(Pen), typeof(TextEditor),
                new UIPropertyMetadata(
                    null
                    ));

        public static readonly DependencyProperty LineNumbersBrushProperty =
            DependencyProperty.Register("LineNumbersBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(43, 145, 175)),
                    LineNumbersBrushPropertyChanged
                    ));

        public static readonly DependencyProperty SelectionBrushProperty =
            DependencyProperty.Register("SelectionBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(173, 214, 255)),
                    SelectionBrushPropertyChanged
                    ));

        public static readonly DependencyProperty UserMarginBackgroundBrushProperty =
            DependencyProperty.Register("UserMarginBackgroundBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(255, 255, 255)),
                    UserMarginBackgroundBrushPropertyChanged
                    ));

        /// <summary>
        /// Holds a Color rather than a Brush, so consumers must build their own brush from it.
        /// </summary>
        public static readonly DependencyProperty OutlineSectionTextColorProperty =
            DependencyProperty.Register("OutlineSectionTextColor",
                typeof(System.Windows.Media.Color), typeof(TextEditor),
                new UIPropertyMetadata(
                    Color.FromRgb(165, 165, 165),
                    OutlineSectionTextColorPropertyChanged
                    ));

        /// <summary>
        /// Registered under the name UserMarginTextBrush, which is the name XAML and bindings must
        /// use, with UserMarginTextBrushPropertyChanged as its callback.
        /// </summary>
        public static readonly DependencyProperty UserMarginTextColorProperty =
            DependencyProperty.Register("UserMarginTextBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(0, 0, 0)),
                    UserMarginTextBrushPropertyChanged
                    ));

        public static readonly DependencyProperty OutlineSectionBoundsPenProperty =
            DependencyProperty.Register("OutlineSectionBoundsPen",
                typeof(Pen), typeof(TextEditor),
                new UIPropertyMetadata(
                    new Pen(new SolidColorBrush(Color.FromRgb(165, 165, 165)), 1d),
                    OutlineSectionBoundsPenPropertyChanged
                    ));

        public static readonly DependencyProperty UserMarginBoundsPenProperty =
            DependencyProperty.Register("UserMarginBoundsPen",
                typeof(Pen), typeof(TextEditor),
                new UIPropertyMetadata(
                    new Pen(new SolidColorBrush(Color.FromRgb(165, 165, 165)), 1d),
                    UserMarginBoundsPenPropertyChanged
                    ));

        public static readonly DependencyProperty CodeSnippetHighlightBrushProperty =
            DependencyProperty.Register("CodeSnippetHighlightBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(255, 231, 160)),
                    CodeSnippetHighlightBrushPropertyChanged
                    ));

        /// <summary>
        /// Built from the R, G and B of SyntaxConsts.DefaultReferenceBackColor; FromRgb makes it
        /// fully opaque, so any alpha in that colour is dropped.
        /// </summary>
        public static readonly DependencyProperty ReferencesBrushProperty =
            DependencyProperty.Register("ReferencesBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(SyntaxConsts.DefaultReferenceBackColor.R, SyntaxConsts.DefaultReferenceBackColor.G, SyntaxConsts.DefaultReferenceBackColor.B)),
                    ReferencesBrushPropertyChanged
                    ));

        /// <summary>
        /// Selection colour used in place of SelectionBrush; it starts as a paler blue-grey.
        /// </summary>
        public static readonly DependencyProperty InactiveSelectionBrushProperty =
            DependencyProperty.Register("InactiveSelectionBrush",
                typeof(Brush), typeof(TextEditor),
                new UIPropertyMetadata(
                    new SolidColorBrush(Color.FromRgb(229, 235, 241)),
                    InactiveSelectionBrushPropertyChanged
                    ));

        #region CodeCompletion

        /// <summary>
        /// Created once in the constructor from CodeCompletionAction, CodeCompletionStart and
        /// CodeCompletionEnd, so the same delegate instances are reused on every completion
        /// request.
        /// </summary>
        ThreadProc codeCompletionAction;
        ThreadProc codeCompletionStart;
        ThreadProc codeCompletionEnd;

        CodeCompletionEvent CodeCompleteEvent;

        /// <summary>
        /// Internal so that other classes in this assembly can read or replace the active snippet
        /// range; null when none is active.
        /// </summary>
        internal ICodeSnippetRange snippetRange = null;

        // code completion window

        ICodeCompletionBox codeCompletionBox;

        // code completion hint window

        ICodeCompletionHint codeCompletionHint;
        /// <summary>
        /// Set up by InitializeCodeCompletionTimer in the constructor.
        /// </summary>
        private DispatcherTimer codeCompletionTimer;

        #endregion

        /// <summary>
        /// Word wrap is off by default; changes run OnWordWrapChanged.
        /// </summary>
        public static readonly DependencyProperty WordWrapProperty =
            DependencyProperty.Register("WordWrap",
                typeof(bool), typeof(TextEditor),
                new UIPropertyMetadata(
                    false, OnWordWrapChanged
                    ));

        #region Private members

        Cursor _leftArrowCursor;
        IEditLineStyles _lineStyles;
        IEditBraceMatching _braces;

        /// <summary>
        /// Extra spacing starts at zero.
        /// </summary>
        int _lineSpace = 0;
        ILineSeparator _lineSeparator;
        IOutlining _outlining;
        ISelection _selection;

        /// <summary>
        /// inIncrementalSearch and searchText hold the state of an incremental search between key
        /// presses.
        /// </summary>
        bool inIncrementalSearch;
        string searchText;

        #endregion

        /// <summary>
        /// Content area handed to the chained constructor this(new TextEditorContentArea()).
        /// </summary>
        private TextEditorContentArea _contentArea;

        /// <summary>
        /// _innerTextSource holds the TextSource the constructor creates; _source is reset to null
        /// right after that source is assigned to Source.
        /// </summary>
        private ITextSource _innerTextSource;
        private ITextSource _source;
        private IDisplayStrings _displayLines;
        private VelneNo.Editor.Wpf.ISyntaxPaint _syntaxPaint;
        private IScrolling _scrolling;
        private IPrintingWPF _printing;
        private IMargin _editMargin;
        private IEditHyperText _hyperText;
        private IEditSpelling _spelling;
        private IWhiteSpace _whitespace;

        // properties

        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =

            ScrollViewer.HorizontalScrollBarVisibilityProperty.AddOwner(typeof(TextEditor),
            new FrameworkPropertyMetadata(ScrollBarVisibility.Auto));

        /// <summary>
        /// AddOwner reuses the ScrollViewer property rather than registering a new one, overriding
        /// only the default so both bars start as Auto.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            ScrollViewer.VerticalScrollBarVisibilityProperty.AddOwner(typeof(TextEditor),
            new FrameworkPropertyMetadata(ScrollBarVisibility.Auto));

        private NotifyEvent _notifyPropertyChanged;

        private EventHandler _modified;

        /// <summary>
        /// One instance created in the constructor and kept for reuse.
        /// </summary>
        private NotifyEventArgs _notifyEventArgs;

        private bool collapsedChanged;

        private EventHandler collapsedError;

        private EventHandler beginUpdateEvent;

        private EventHandler endUpdateEvent;

        /// <summary>
        /// The type differs from saveDragPos: startDragPos is a WPF point with double coordinates,
        /// while Point in this file is aliased to the integer System.Drawing.Point.
        /// </summary>
        private System.Windows.Point startDragPos;
        private Point saveDragPos;
        /// <summary>
        /// Set when a drag may start, so the drag only begins after the pointer has moved from
        /// startDragPos.
        /// </summary>
        private bool needStartDrag;

        // Outlining

        private IOutlineRange activeOutlineRange = null;

        private bool hideCaret;
        private bool dragCaret;
        private bool highlightReferences;

        private ISyntaxError mouseError;
        private IOutlineRange mouseRange;
        /// <summary>
        /// DispatcherTimer runs its tick on the UI thread, so reference highlighting can touch the
        /// control directly.
        /// </summary>
        DispatcherTimer highlightRefTimer;

        private int _keyState;
        private char _lastKey;

        private char _formatKey;

        private IKeyList _keyList;

        /// <summary>
        /// _vertNavigate records that a vertical caret move is in progress and _vertNavigateX keeps
        /// the column to return to across lines of differing length.
        /// </summary>
        private bool _vertNavigate;
        private int _vertNavigateX;

        #region Search/Replace

        // search vars
        int searchUpdateCount;

        /// <summary>
        /// Search positions here use the integer System.Drawing.Point alias.
        /// </summary>
        Point searchPos;
        ISearchDialog searchDialog;

        PromptOnReplaceEvent replaceMethod;

        /// <summary>
        /// Search state kept between find-next calls: the compiled pattern, the start position,
        /// whether the search has wrapped and the last match with its length.
        /// </summary>
        Regex searchExpression;
        Point searchStartPos;
        bool searchCycled;
        int searchLen;
        Match searchMatch;

        /// <summary>
        /// Separate from searchPos so incremental search can restart from incrStartSearchPosition
        /// when its text changes.
        /// </summary>
        Point incrSearchPosition;
        Point incrStartSearchPosition;

        /// <summary>
        /// Saved selection bounds and kind, used to restrict or restore the selection around a
        /// search.
        /// </summary>
        System.Drawing.Rectangle searchSelRect;
        SelectionType searchSelType;

        #endregion

        /// <summary>
        /// Extra line spacing defaults to 0.0; changes run LineSpacingPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty LineSpacingProperty =
            DependencyProperty.Register("LineSpacing",
                typeof(double), typeof(TextEditor),
                new UIPropertyMetadata(
                    0.0, LineSpacingPropertyChanged
                    ));

        IGotoLineDialog gotoLineDialog;

        bool searchGlobal;

        bool urlAtCursor;

        Point mouseUrlPoint;

        /// <summary>
        /// Second editor shown when the view is split vertically, with the thumbs and placeholder
        /// used to drag and host it.
        /// </summary>
        private TextEditor _verticalSplitterEditor;

        private System.Windows.Controls.Primitives.Thumb _verticalSplitterThumb;

        private System.Windows.Controls.Primitives.Thumb _editorsVerticalSplitterThumb;

        private ContentControl _editorsVerticalSplitterPlaceholder;

        private ScrollViewer _scrollViewer;

        /// <summary>
        /// Flags that persist between thumb drag events: one skips negative drag deltas, the other
        /// marks the split editor for removal.
        /// </summary>
        private bool _skipNegativeVerticalSplitterThumbDragDelta = false;

        private bool _needToRemoveVerticalSplitEditor = false;

        /// <summary>
        /// Vertical splitting is allowed by default; changes run
        /// AllowVerticalEditorSplitPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty AllowVerticalEditorSplitProperty =
            DependencyProperty.Register("AllowVerticalEditorSplit",
                typeof(bool), typeof(TextEditor),
                new UIPropertyMetadata(
                     true, AllowVerticalEditorSplitPropertyChanged
                     ));

        private EventHandler<UserMarginTextEventArgs> UserTextDrawEvent;

        /// <summary>
        /// Runs once for the type before any instance exists, so each override below applies to
        /// every TextEditor.
        /// </summary>
        static TextEditor()
        {
            // Points the default style key at TextEditor so WPF looks up this control's own theme
            // style instead of the Control one.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(TextEditor),
                new FrameworkPropertyMetadata(typeof(TextEditor)));
            // Makes the editor focusable by default so it can receive keyboard input.
            FocusableProperty.OverrideMetadata(
                typeof(TextEditor),
                new FrameworkPropertyMetadata(true));
            // Default font is the name of System.Drawing's generic monospace family; each font
            // characteristic shares one callback so any of them changing goes through
            // OnFontChracteristicsChanged.
            FontFamilyProperty.OverrideMetadata(
                typeof(TextEditor),
                new FrameworkPropertyMetadata(new FontFamily(System.Drawing.FontFamily.GenericMonospace.Name),
                    new PropertyChangedCallback(OnFontChracteristicsChanged)));
            // FontSizeConverter turns "10pt" into device-independent units: 10 × 96 / 72 ≈ 13.33.
            FontSizeProperty.OverrideMetadata(
                typeof(TextEditor),
                new FrameworkPropertyMetadata((double)new FontSizeConverter().ConvertFrom("10pt"),
                    new PropertyChangedCallback(OnFontChracteristicsChanged)));
            // Only the callback is given; OverrideMetadata merges with the base metadata, so style
            // and stretch keep their inherited defaults.
            FontStyleProperty.OverrideMetadata(
                typeof(TextEditor),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnFontChracteristicsChanged)));
            FontStretchProperty.OverrideMetadata(
                typeof(TextEditor),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(OnFontChracteristicsChanged)));
        }

        /// <summary>
        /// The chained constructor runs first with a new content area, then this body builds the
        /// text source and the subsystems.
        /// </summary>
        public TextEditor() : this(new TextEditorContentArea())
        {
            // Order matters here: the created TextSource is assigned to Source first, and _source
            // is cleared afterwards, leaving _innerTextSource as the field that keeps it.
            _innerTextSource = new TextSource();
            Source = _innerTextSource;
            _source = null;
            codeCompletionAction = new ThreadProc(CodeCompletionAction);
            codeCompletionStart = new ThreadProc(CodeCompletionStart);
            codeCompletionEnd = new ThreadProc(CodeCompletionEnd);
            // Each subsystem comes from its own Create* method and is assigned once here.
            _displayLines = CreateDisplayLines();
            _selection = CreateSelection();
            _syntaxPaint = CreateSyntaxPaint();
            _editMargin = CreateEditMargin();
            _scrolling = CreateScrolling();
            _printing = CreatePrinting();
            _lineStyles = CreateLineStyles();
            _outlining = CreateOutlining();
            _whitespace = CreateWhiteSpace();
            _keyList = CreateKeyList();
            _hyperText = CreateHyperText();
            _spelling = CreateSpelling();
            _braces = CreateBraces();
            _lineSeparator = CreateLineSeparator();
            _notifyEventArgs = new NotifyEventArgs();
            // TextFormattingMode is an attached property and is not overridden here, so a
            // PropertyChangeNotifier watches it on this control and raises
            // OnTextFormattingModeChanged.
            PropertyChangeNotifier ptcn = new PropertyChangeNotifier(this, System.Windows.Media.TextOptions.TextFormattingModeProperty);
            ptcn.ValueChanged += OnTextFormattingModeChanged;
            // Preview handlers run during the tunnelling phase, before child elements see the drag
            // events.
            QueryCursor += new QueryCursorEventHandler(TextEditor_QueryCursor);
            PreviewDragEnter += new DragEventHandler(TextEditor_PreviewDragEnter);
            PreviewDragLeave += new DragEventHandler(TextEditor_PreviewDragLeave);
            PreviewDrop += new DragEventHandler(TextEditor_PreviewDrop);
            PreviewDragOver += new DragEventHandler(TextEditor_PreviewDragOver);
            // Runs after the subsystems exist, near the end of construction, followed by
            // UpdateAllowDrop.
            InitializeCodeCompletionTimer();
            UpdateAllowDrop();
        }

        /// <summary>
        /// In a designer a fixed 200 × 200 size is returned instead of measuring the template; at
        /// run time the base measure is used.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return new Size(200d, 200d);
            }

            return base.MeasureOverride(constraint);
        }
    }
}
