/*
 * Builds and draws one editor line as a WPF DrawingVisual. The constructor walks the line one
 * character at a time using the per-character lexer data, and starts a new run whenever the
 * selection state, lexer style, line style or run length changes. Each run goes through
 * AddTextFragment, which turns it into a TextFragmentData and also records the decoration
 * rectangles held in the bounds fields. The fragments are wrapped in a LineTextSource, and Render
 * then paints the backgrounds and underlines, the formatted text, and the overlays in that order.
 * Render runs once, at the end of the constructor, so every bounds field must be set before that
 * call.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using VelneNo.Syntax;
using VelneNo.Syntax.Lexer;

namespace VelneNo.Editor.Wpf
{
	internal partial class VisualLine : DrawingVisual {
        private Pen _lineSeparatorPen;
        private readonly List<ILineStyle> _internalLineStyles = new List<ILineStyle>();
        private TextEditor _editor;
        /// <summary>
        /// Keyed by rectangle, so adding a second underline with the same bounds makes
        /// Dictionary.Add throw an ArgumentException.
        /// </summary>
        private IDictionary<Rect, Pen> _errorUnderlineBounds = new Dictionary<Rect, Pen>();
        private string _text;
        /// <summary>
        /// One entry per character of _text; the constructor indexes it up to the line length.
        /// </summary>
        private StringItemInfo[] _colorData;
        private IEditBraceMatching _braces;
        private ILineSeparator _lineSeparator;
        /// <summary>
        /// Document line number, used for outline-range and divider checks, while Index is the
        /// display line passed to the selection and line-style lookups.
        /// </summary>
        private int _realLine;
        /// <summary>
        /// Each nullable rectangle stays null when its decoration does not apply to this line, and
        /// Render skips it.
        /// </summary>
        private Rect? _selectionBounds;
        private Rect? _outlineSectionBounds;
        private Rect? _snippetHighlightBounds;
        private Rect? _referencesBounds;
        private Rect? _lineSeparatorBounds;
        private Rect? _lineHighlightBounds;
        private Rect? _lineSeparateBounds;
        private Rect? _underlineBackBounds;

		public VisualLine(TextEditorView textEditorView, int index, string line, StringItemInfo[] colorData, bool needsErrorUnderlineAfterLineEnd, int realLine, SyntaxErrorType errorType) {
            #region args Validate
            // On null input the constructor returns before Index, the text source or any drawing
            // is set, so TextSource stays null.
            if (line == null || colorData == null) return;
            #endregion
            Index = index; _editor = textEditorView.Editor;
            _text = line; _colorData = colorData;
            _braces = _editor.Braces; _lineSeparator = _editor.LineSeparator;
            var fragments = new List<TextFragmentData>();
			int charCount = line == null ? 0 : line.Length; int startSelectIndex = 0, endSelectIndex = 0;
            // Selection indexes are a half-open column range: column k counts as selected when
            // start <= k < end.
            bool inSelection = !_editor.Selection.IsEmpty && _editor.Selection.GetSelectionForLine(index, out startSelectIndex, out endSelectIndex), calcSelection = false; _realLine = realLine;
            // The field list is filled with the line styles for this display line and searched
            // once for each character by GetLineStyleAt.
            IList<ILineStyle> tempLineStyles = _internalLineStyles;
            textEditorView.Editor.Source.LineStyles.GetLineStyles(index, tempLineStyles);
            IEditLineStyle lineStyle = GetLineStyleAt(index, 0, tempLineStyles);
 
            // Only X is used: it accumulates each run's pixel width so the next run starts at the
            // previous run's right edge.
            Point position = new Point(0, index);
            bool lineHighlight = _lineSeparator.NeedHighlightDisplayLine(index);
            bool lineSeparate = !((_lineSeparator.Options & SeparatorOptions.SeparateLines) == 0);
            if (_lineSeparator.HighlightBackColor != System.Drawing.Color.Empty) {
                // Width 32000 and height 0 at y = LineHeight describe a horizontal line along the
                // bottom edge. Render uses only the width of this rectangle.
                if (lineHighlight) _lineHighlightBounds = new Rect(0, _editor.LineHeight, 32000, 0);
            }
            if (_lineSeparator.LineColor != System.Drawing.Color.Empty) {
                if (lineSeparate) {
                    _lineSeparateBounds = new Rect(0, _editor.LineHeight, 32000, 0);
                    _lineSeparatorPen = new Pen(new SolidColorBrush(Color.FromRgb(_lineSeparator.LineColor.R, _lineSeparator.LineColor.G, _lineSeparator.LineColor.B)), 1);
                }
            }
            // Outline membership is an inclusive check on the document line against the range's
            // start and end Y.
            if (!(_editor.ActiveOutlineRange == null) && _realLine >= (_editor.ActiveOutlineRange as VelneNo.Common.IRange).StartPoint.Y && _realLine <= (_editor.ActiveOutlineRange as VelneNo.Common.IRange).EndPoint.Y) {
                _underlineBackBounds = new Rect(0, _editor.LineHeight, 32000, 0);
            }
            if (line != String.Empty) {
                StringItemInfo item = colorData[0], oldItem = item; int start = 0;
                // calcSelection tracks whether the run being gathered is selected; the first run
                // starts selected only when the selection begins at column 0.
                calcSelection = inSelection && startSelectIndex == 0 && endSelectIndex > 0;
                bool isHighlighting = calcSelection;IEditLineStyle oldStyle = lineStyle;
                for (int k = 1; k < charCount; k++) {
                    item = colorData[k];
                    isHighlighting = inSelection && startSelectIndex <= k && endSelectIndex > k;
                    lineStyle = GetLineStyleAt(index, k, tempLineStyles);
                    // A run ends before column k when any condition differs. For example, in "ab
                    // cd" with "ab" styled as a keyword and the space in the default style, k = 2
                    // emits columns 0..1 and sets start to 2.
                    if (k - start > EditConsts.MaxPaintChar || isHighlighting != calcSelection || !EqualStyles(oldItem, item, start, k, line, true) || !EqualLineStyles(lineStyle, oldStyle, item, oldItem)) {
                        double oldPosition = position.X;
                        var args = new TextFragmentRenderingArgs { Line = line, 
                            Style = oldItem, LineStyle = oldStyle, 
                            InSelection = calcSelection, LineIndex = _realLine, 
                            StartCharIndex = start, EndCharIndex = k - 1, IsSpecialSymbol = false };
                        // AddTextFragment returns the run's pixel width; position.X passed in is
                        // the run's left edge.
                        position.X += AddTextFragment(fragments, position, args);
                        // UpdateSelectionBounds keeps the left edge of the first selected run and
                        // moves the right edge to this run's end.
                        if (calcSelection) UpdateSelectionBounds(oldPosition, position.X);
                        oldItem = item; start = k; oldStyle = lineStyle; calcSelection = isHighlighting;
                    }
                }
                // Flushes the last run, from start to the final character.
                if (start < charCount) {
                    double oldPosition = position.X;var args = new TextFragmentRenderingArgs { Line = line, 
                        Style = oldItem, LineStyle = oldStyle, 
                        InSelection = calcSelection, LineIndex = _realLine, 
                        StartCharIndex = start, EndCharIndex = charCount - 1, IsSpecialSymbol = false };
                    position.X += AddTextFragment(fragments, position, args);
                    if (calcSelection) {
                        int nextStartSelectIndex, nextEndSelectIndex;
                        // Only the next line's end index is read. When it is positive, the
                        // selection also covers the line break, so the highlight extends one
                        // wide-space width past the text.
                        _editor.Selection.GetSelectionForLine(index + 1, out nextStartSelectIndex, out nextEndSelectIndex);
                        UpdateSelectionBounds(oldPosition, position.X + (nextEndSelectIndex > 0 ? _editor.WideSpaceWidth : 0));
                    }
                }
            } else if (inSelection && _editor.Selection.SelectionType != SelectionType.Block) {
                UpdateSelectionBounds(position.X, position.X + _editor.WideSpaceWidth);
            }
            if (inSelection && _editor.Selection.SelectionType == SelectionType.Block) {
                // Int32.MaxValue marks a block selection that reaches the right edge. It becomes a
                // column count: a width of 800 with WideSpaceWidth 8 gives 100 + 1 = 101.
                if(endSelectIndex == Int32.MaxValue)
                    endSelectIndex = Convert.ToInt32(_editor.ContentArea.ActualWidth/_editor.WideSpaceWidth) + 1;
                // Block selection past the text end is measured in wide-space columns; if runs
                // already set a rectangle, its left edge is kept and only the right edge moves.
                if (endSelectIndex > charCount)
                    UpdateSelectionBounds(startSelectIndex * _editor.WideSpaceWidth, endSelectIndex * _editor.WideSpaceWidth);
            }
            _textSource = new LineTextSource(line, fragments.ToArray(), _editor.FontSize, _editor.ContentArea.TextView.CreateTypeface(_editor));
			if (needsErrorUnderlineAfterLineEnd) {
				// A marker 1.5 wide-space widths long is drawn just past the last character, for
				// errors that extend beyond the line end.
				_errorUnderlineBounds.Add(new Rect(position.X, _editor.LineHeight, _editor.WideSpaceWidth * 1.5d, 0), GetWavePen(errorType));
			}
			Render();
		}

        /// <summary>
        /// Any call after the first ignores its start argument and keeps the existing left edge and
        /// height.
        /// </summary>
        private void UpdateSelectionBounds(double start, double end) {
            if (!_selectionBounds.HasValue)
                _selectionBounds = new Rect(start, GetSelectionBoundsTop(), end - start, GetSelectionBoundsHeight());
            else _selectionBounds = new Rect(_selectionBounds.Value.Left,_selectionBounds.Value.Top,end  - _selectionBounds.Value.Left,_selectionBounds.Value.Height);
        }

        private double GetSelectionBoundsTop() {
            return 0;
        }

        private double GetSelectionBoundsHeight() {
            return _editor.LineHeight;
        }

        public Int32 Index { get;  set; }

        /// <summary>
        /// Returns true when both positions share the same line-style object. Otherwise it returns
        /// true only when either character carries OutlineSection or CodeSnippet, so a line-style
        /// change splits a run everywhere except inside those regions.
        /// </summary>
        protected virtual bool EqualLineStyles(IEditLineStyle style1, IEditLineStyle style2, StringItemInfo style, StringItemInfo oldStyle) {
            if (style1 == style2) return true;
            TextStyle state = TextStyle.Default, oldState = TextStyle.Default;
            GetLexStyle(style, ref state); GetLexStyle(oldStyle, ref oldState);
            return (state & TextStyle.OutlineSection) != 0 || (state & TextStyle.CodeSnippet) != 0 ||
                    (oldState & TextStyle.OutlineSection) != 0 || (oldState & TextStyle.CodeSnippet) != 0;
        }

        /// <summary>
        /// A URL style wins over everything else. The brace font style is added only when the
        /// character does not carry all References bits and braces are not drawn with round
        /// rectangles.
        /// </summary>
        public System.Drawing.FontStyle GetFontStyle(System.Drawing.FontStyle fontStyle, TextStyle textStyle) {
			if ((textStyle & TextStyle.OutputUrl) != 0) return fontStyle | _editor.HyperText.UrlStyle;
			if ((textStyle & TextStyle.Braces) != 0 && (textStyle & TextStyle.References) != TextStyle.References && !_braces.UseRoundRect) return fontStyle | _braces.FontStyle;
			return fontStyle;
		}

        private System.Drawing.Color GetFontColor(System.Drawing.Color color, TextStyle textStyle) {
			return _editor.SyntaxPaint.GetFontColor(color, textStyle);
		}

        /// <summary>
        /// Works out the run's colors, font and whitespace symbols, records its decoration
        /// rectangles, and appends one fragment. It returns the run's pixel width so the caller can
        /// advance.
        /// </summary>
        private double AddTextFragment(List<TextFragmentData> fragments, Point position, TextFragmentRenderingArgs args) {
			TextStyle style = TextStyle.Default; int start;
			ILexStyle tempStyle = GetLexStyle(args.Style, ref style); 
			bool useLineSeparator = _lineSeparator.NeedHighlightDisplayLine(Index);
			// Start 0 with end -1 means the whole line. Otherwise the run is the inclusive range:
			// start 2 and end 4 take 3 characters.
			string s = args.StartCharIndex == 0 && args.EndCharIndex == -1 ? args.Line : args.Line.Substring(args.StartCharIndex, args.EndCharIndex - args.StartCharIndex + 1);
			System.Drawing.Color color;Nullable<System.Drawing.Color> backColor = null;
            System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
		    Color c;
            if (tempStyle != null) {
                color = tempStyle.ForeColor;
                fontStyle = GetFontStyle(tempStyle.FontStyle, style);
                // A selected run takes its color from SyntaxPaint; an unselected run on a
                // highlighted display line takes the highlight fore color when one is set.
                if (args.InSelection)
                    color = GetFontColor(tempStyle.ForeColor, style);
                else if (useLineSeparator && _lineSeparator.HighlightForeColor != System.Drawing.Color.Empty)
                    color = _lineSeparator.HighlightForeColor;
                else color = GetFontColor(tempStyle.ForeColor, style);
            }
			else {
            	color = System.Drawing.Color.Black;
            	// With no lexer style, the base color is the editor's Foreground when it is a
            	// solid brush, otherwise black, and its alpha is dropped.
            	c = _editor.Foreground is SolidColorBrush ? ((SolidColorBrush)_editor.Foreground).Color : Colors.Black;
				if (args.InSelection) color = this.GetFontColor(System.Drawing.Color.FromArgb(c.R,c.G,c.B), style);
				else if (useLineSeparator && _lineSeparator.HighlightForeColor != System.Drawing.Color.Empty)
					color = _lineSeparator.HighlightForeColor;
				else color = this.GetFontColor(System.Drawing.Color.FromArgb(c.R,c.G,c.B), style);
			}
			// Line-style colors apply only to unselected runs whose lexer style has no back color
			// and that are not outline, snippet or references text; white is passed as the base
			// back color.
			if (!args.InSelection && args.LineStyle != null)
				if(tempStyle == null || tempStyle.BackColor == System.Drawing.Color.Empty)
				if ((style & TextStyle.OutlineSection) == 0 && (style & TextStyle.CodeSnippet) == 0 && (style & TextStyle.References) == 0) {
					backColor = args.LineStyle.GetBackColor(System.Drawing.Color.White);
					color = args.LineStyle.GetForeColor(color);
				}
			// Later assignments override earlier ones: the outline-range color beats the line
			// highlight, which beats the line-style back color.
			if (useLineSeparator && _lineSeparator.HighlightBackColor != System.Drawing.Color.Empty) backColor = _lineSeparator.HighlightBackColor;
			if(_editor.ActiveOutlineRange != null && args.LineIndex >= (_editor.ActiveOutlineRange as VelneNo.Common.IRange).StartPoint.Y && args.LineIndex <= (_editor.ActiveOutlineRange as VelneNo.Common.IRange).EndPoint.Y) {
				backColor = EditConsts.DefaultHighlightOutlineAreaColor;
			}
			// The width is measured on the original text, not on the replacement whitespace
			// symbols.
			double fragmentWidth = _editor.SyntaxPaint.StringWidth(s);
			String specialSymbol = null;
			if (!args.IsSpecialSymbol && _editor.Whitespace.Visible) {
				// Ideographic spaces map to the long-space symbol and ordinary spaces to the space
				// symbol, so each character keeps its one-to-one position.
				if (_editor.Whitespace.SpaceSymbol != (Char)0 && (style & TextStyle.IsSpace) != 0)
					specialSymbol = s.Replace('　', _editor.Whitespace.LongSpaceSymbol).Replace(' ', _editor.Whitespace.SpaceSymbol);
				else if (_editor.Whitespace.TabSymbol != (Char)0 && (style & TextStyle.IsTab) != 0) {
                	// Each tab character is replaced by one tab symbol, keeping the symbol string
                	// the same length as the run.
                	var sb = new StringBuilder(s.Length);
                	for (var k = 0; k < s.Length; k++)
                		sb.Append(_editor.Whitespace.TabSymbol);
                	specialSymbol = sb.ToString();
                }
			}
			if ((style & TextStyle.OutlineSection) != 0) {
				// Each call overwrites the rectangle, so only the last outline-section run on the
				// line is boxed; references and snippet rectangles below behave the same way.
				_outlineSectionBounds = new Rect(position.X + 1, 0, fragmentWidth, _editor.LineHeight);
				Color textColor = _editor.OutlineSectionTextColor;
				color = System.Drawing.Color.FromArgb(textColor.A, textColor.R, textColor.G, textColor.B);
			}
			if ((style & TextStyle.References) == TextStyle.References) _referencesBounds = new Rect(position.X, 0, fragmentWidth, _editor.LineHeight);
			if ((style & TextStyle.CodeSnippet) == TextStyle.CodeSnippet) _snippetHighlightBounds = new Rect(position.X, 0, fragmentWidth, _editor.LineHeight);
			if ((style & TextStyle.Error) != 0) {
				// Both branches strip VariantError and pass the remaining flags to GetWavePen.
				// That method switches on the exact value, so combined flags fall through to the
				// spelling color.
				_errorUnderlineBounds.Add(new Rect(position.X, _editor.LineHeight, fragmentWidth, 0), GetWavePen(style & ~TextStyle.VariantError));
			}
            else if ((style & TextStyle.VariantError) != 0) {
                _errorUnderlineBounds.Add(new Rect(position.X, _editor.LineHeight, fragmentWidth, 0), GetWavePen(style & ~TextStyle.VariantError));
            }
            // The divider is decided at most once per line, by the first run, using the document
            // line.
            if (!_lineSeparatorBounds.HasValue && _editor.ContentDividersVisible && _editor.Lexer != null && _editor.Lexer is ISyntaxParser 
                && (_editor.Lexer as ISyntaxParser).IsContentDivider(args.LineIndex))
                _lineSeparatorBounds = new Rect(0, _editor.LineHeight, 32000, 0);
			// drawWidth is a character count, unlike fragmentWidth, which is in pixels.
			int drawWidth;
			start = args.StartCharIndex;
			if(args.StartCharIndex == 0 && args.EndCharIndex == -1)
				drawWidth = args.Line.Length;
			else drawWidth = args.EndCharIndex - args.StartCharIndex + 1;
			SolidColorBrush backBrush = null;
			if(backColor != null) backBrush = new SolidColorBrush(Color.FromRgb(backColor.Value.R, backColor.Value.G, backColor.Value.B));
			Typeface newTypeFace = null;
			// 设置 粗体/斜体 的字样设置
			if (fontStyle != System.Drawing.FontStyle.Regular) {
				FontWeight weight = (fontStyle & System.Drawing.FontStyle.Bold) != 0 ? FontWeights.Bold : _editor.FontWeight;
				FontStyle style1 = (fontStyle & System.Drawing.FontStyle.Italic) != 0 ? FontStyles.Italic : _editor.FontStyle;
				newTypeFace = new Typeface(_editor.FontFamily, style1, weight, _editor.FontStretch);
			}
			var fragment = new TextFragmentData(start, drawWidth, new SolidColorBrush(Color.FromRgb(color.R,color.G,color.B)), backBrush, specialSymbol, newTypeFace);
			fragment.IsUnderline = (fontStyle & System.Drawing.FontStyle.Underline) != 0;
            fragment.IsStrikethrough = (fontStyle & System.Drawing.FontStyle.Strikeout) != 0;
            // Handlers receive the fragment before it is stored, so they can change its brushes or
            // symbols.
            _editor.InvokeModifyTextDisplay(new ModifyTextDisplayEventArgs(args, fragment));
			fragments.Add(fragment);
			return fragmentWidth;
		}

        /// <summary>
        /// The pen is cloned, and its Path copied, which Clone shares, so that recoloring the Path
        /// stroke leaves the editor's shared ErrorUnderlinePen unchanged.
        /// </summary>
        protected virtual Pen GetWavePen(System.Drawing.Color color) {
			var result = _editor.ErrorUnderlinePen.Clone();
            // Only a VisualBrush that holds a Path is recolored; any other pen is returned as an
            // unchanged clone. The XAML save-and-parse round trip builds a separate Path object.
            if(result.Brush is VisualBrush && ((VisualBrush)result.Brush).Visual is Path) {
            ((VisualBrush)result.Brush).Visual = (Path)System.Windows.Markup.XamlReader.Parse(System.Windows.Markup.XamlWriter.Save(((VisualBrush)result.Brush).Visual));
            ((Path)((VisualBrush) result.Brush).Visual).Stroke =
			    new SolidColorBrush(Color.FromRgb(color.R, color.G, color.B));
            }
			return result;
		}

        protected virtual Pen GetWavePen(TextStyle style) {
            System.Drawing.Color spellColor = _editor.Spelling.SpellColor;
            // WordError returns the shared pen uncolored, ShowError uses the warning color,
            // ShowInfo the info color, and any other value, including combined flags, uses the
            // spelling color.
            switch (style) {
				case TextStyle.WordError:
					return _editor.ErrorUnderlinePen;
				case TextStyle.ShowError: spellColor = SyntaxConsts.DefaultSyntaxWarningForeColor; break;
				case TextStyle.ShowInfo: spellColor = SyntaxConsts.DefaultInfoForeColor; break;
			}
			return GetWavePen(spellColor);
		}

        protected virtual Pen GetWavePen(SyntaxErrorType errorType) {
            System.Drawing.Color spellColor = _editor.Spelling.SpellColor;
            // None returns the shared pen; SemanticError keeps the spelling color, InfoError uses
            // the info color, and other values keep the spelling color.
            switch (errorType) {
                case SyntaxErrorType.None:
                    return _editor.ErrorUnderlinePen;
                case SyntaxErrorType.SemanticError: spellColor = _editor.Spelling.SpellColor; break;
                case SyntaxErrorType.InfoError: spellColor = SyntaxConsts.DefaultInfoForeColor; break;
            }
            return GetWavePen(spellColor);
        }

        /// <summary>
        /// Two positions match when their text-style flags are equal and their lexer styles are the
        /// same object, or both are non-null with equal font style and, when useColors is set,
        /// equal fore and back colors.
        /// </summary>
        public bool EqualStyles(StringItemInfo style1, StringItemInfo style2, bool useColors) {
            TextStyle state1 = TextStyle.Default, state2 = TextStyle.Default;
            ILexStyle lexStyle1 = GetLexStyle(style1, ref state1), lexStyle2 = GetLexStyle(style2, ref state2);
            return EqualStates(state1, state2) && (lexStyle1 == lexStyle2 || (lexStyle1 != null && lexStyle2 != null && 
                lexStyle1.FontStyle == lexStyle2.FontStyle && 
                (!useColors || lexStyle1.ForeColor == lexStyle2.ForeColor && lexStyle1.BackColor == lexStyle2.BackColor)));
        }

        protected bool EqualStates(TextStyle state1, TextStyle state2) {
            return state1 == state2;
        }

        /// <summary>
        /// When whitespace is visible, an ordinary space next to an ideographic space splits the
        /// run, because they map to different symbols.
        /// </summary>
        private bool EqualStyles(StringItemInfo style1, StringItemInfo style2, Int32 index1, Int32 index2, String s, bool useColors) {
            if (_editor.Whitespace.Visible) {
                TextStyle state1 = style1.TextStyle, state2 = style2.TextStyle;
                if ((state1 & TextStyle.IsSpace) != 0 && (state2 & TextStyle.IsSpace) != 0 && s[index1] != s[index2]) return false;
            }
			return this.EqualStyles(style1, style2, useColors);
		}

		/// <summary>
		/// Converts the display column to a document point and returns the first matching style in
		/// list order. A style without a Range covers from its Pos to the end of its line; a Range
		/// includes its start and excludes its end column on the last line. The index must also be
		/// valid in the editor's LineStyles.
		/// </summary>
		protected IEditLineStyle GetLineStyleAt(Int32 line, Int32 pos, IList<ILineStyle> styles) {
			if (styles.Count > 0) {
			    System.Drawing.Point point = _editor.DisplayLines.DisplayPointToPoint(pos, line);
                foreach (ILineStyle tempLineStyle in styles) {
                    System.Drawing.Point startPoint = tempLineStyle.Range == null ? new System.Drawing.Point(tempLineStyle.Pos, tempLineStyle.Line) : tempLineStyle.Range.StartPoint;
                    System.Drawing.Point endPoint = tempLineStyle.Range == null ? new System.Drawing.Point(Int32.MaxValue, tempLineStyle.Line) : tempLineStyle.Range.EndPoint;
                    if (point.Y >= startPoint.Y && (point.Y > startPoint.Y || point.X >= startPoint.X) &&
                        (point.Y <= endPoint.Y && (point.Y < endPoint.Y || point.X < endPoint.X)) && tempLineStyle.Index >= 0 &&
                        tempLineStyle.Index < _editor.LineStyles.Count) return _editor.LineStyles[tempLineStyle.Index];
                }
            }
			return null;
		}

        public Rect? OutlineSectionBounds {
			get {
			    return _outlineSectionBounds;
			}
		}

        private LineTextSource _textSource;

        /// <summary>
        /// Drawing order sets layering: snippet, references, selection and error underlines go
        /// under the text, and the highlight, underline, separators and outline box are drawn after
        /// it.
        /// </summary>
        private void Render() {
			DrawingContext dc = RenderOpen();
            // Snippet and references highlights appear only while the editor is focused; selection
            // switches to the inactive brush instead.
            if (_snippetHighlightBounds.HasValue && _editor.IsFocused)
                dc.DrawRectangle(_editor.CodeSnippetHighlightBrush, null, _snippetHighlightBounds.Value);
			if (_referencesBounds.HasValue && _editor.IsFocused)
				dc.DrawRectangle(_editor.ReferencesBrush, null, _referencesBounds.Value);
			if (_selectionBounds.HasValue) {
				dc.DrawRectangle(_editor.IsFocused ? _editor.SelectionBrush : _editor.InactiveSelectionBrush, null, _selectionBounds.Value);
			}
			foreach (var keyValue in _errorUnderlineBounds)
				dc.DrawLine(keyValue.Value, keyValue.Key.Location, keyValue.Key.TopRight);
			LineTextSource textSource = TextSource;
			// Each pass formats as much of the source as fits in 32000 pixels. posX and posInLine
			// advance by the line's width and length, and each line is drawn half the line spacing
			// down.
			TextFormatter textformatter = TextFormatter.Create(TextOptions.GetTextFormattingMode(_editor));
			int posInLine = 0;
			double posX = 0;
			while (posInLine < textSource.EffectiveLineLength) {
				var rp = new FontRenderingProperties {FontSize = textSource.FontSize, Typeface = _editor.ContentArea.TextView.CreateTypeface(_editor)};
				TextLine line = textformatter.FormatLine(textSource, posInLine, 32000, new GenericTextParagraphProperties(rp), null);
				try {
					line.Draw(dc, new Point(posX, _editor.LineSpacing/2), InvertAxes.None);
					posX += line.Width;
					posInLine += line.Length;
				} finally {
					// Disposing in finally releases the formatted line even if drawing throws.
					line.Dispose();
				}
			}
            if (_lineHighlightBounds.HasValue) {
                // The highlight fills from the end of the drawn text to the 32000-pixel width.
                var rect = new Rect(posX, 0, _lineHighlightBounds.Value.Width - posX, _editor.LineHeight);
                dc.DrawRectangle(new SolidColorBrush(Color.FromRgb(_lineSeparator.HighlightBackColor.R, _lineSeparator.HighlightBackColor.G, _lineSeparator.HighlightBackColor.B)), null, rect);
            }
            if (_underlineBackBounds.HasValue) {
                var brush = new SolidColorBrush(Color.FromRgb(EditConsts.DefaultHighlightOutlineAreaColor.R, EditConsts.DefaultHighlightOutlineAreaColor.G, EditConsts.DefaultHighlightOutlineAreaColor.B));
                // A fragment with index -1 is sent only so handlers can replace its back brush;
                // that brush then becomes a 2-pixel pen along the bottom.
                var fragment = new TextFragmentData(-1, 0, null, brush, String.Empty, null);
                _editor.InvokeModifyTextDisplay(new ModifyTextDisplayEventArgs(null, fragment));
                var p = new Pen(fragment.Background, 2);
                dc.DrawLine(p, _underlineBackBounds.Value.BottomLeft, _underlineBackBounds.Value.BottomRight);
            }
            // The content divider and line separator are left out when the outline underline is
            // drawn.
            if (_lineSeparatorBounds.HasValue && _underlineBackBounds == null) dc.DrawLine(_editor.ContentDividerPen, _lineSeparatorBounds.Value.Location, _lineSeparatorBounds.Value.TopRight);
            if (_lineSeparateBounds.HasValue && _underlineBackBounds == null) dc.DrawLine(_lineSeparatorPen, _lineSeparateBounds.Value.BottomLeft, _lineSeparateBounds.Value.BottomRight);
			// The outline box is drawn last, so it sits above the text.
			if(_outlineSectionBounds.HasValue)
                dc.DrawRectangle(null, _editor.OutlineSectionBoundsPen, _outlineSectionBounds.Value);
			dc.Close();
		}

        public LineTextSource TextSource {
            get { return _textSource; }
        }
	}
}
