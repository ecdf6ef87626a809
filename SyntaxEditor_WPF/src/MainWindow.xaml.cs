/*
 * Hosts a tabbed multi-language code editor window with side panels driven by each tab's parser.
 * Each tab is a TabItem mapped in the editors table to its TextEditor. The lexer for a tab is
 * picked from the LangItems table by extension or description. When a parser reparses,
 * UpdateCodeWindows rebuilds the explorer tree, the error list and the class and member combo
 * boxes from the active editor's syntax tree. Window_Loaded must run first because it creates
 * globalSettings, references and the scheme and sample paths that later calls read. Shared search,
 * settings persistence and menu enabling are also handled here, all keyed off GetActiveSyntaxEdit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using VelneNo.Common;
using VelneNo.Editor.Wpf;
using VelneNo.Syntax;
using VelneNo.Syntax.CodeCompletion;
using VelneNo.Syntax.Parsers;
using Microsoft.Win32;
using VelneNo.Syntax.Lexer;

namespace SyntaxEditor_WPF
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : System.Windows.Window
	{
		/// <summary>
		/// One row of the language table. Because this is a struct held in an array, SchemeName and
		/// FileName can only be filled in through LangItems[index]; assigning to a foreach or local
		/// copy would change nothing in the table.
		/// </summary>
		private struct LanguageInfo
		{
			/// <summary>
			/// Key used to pick a lexer in GetLexer and matched, case-insensitively, against scheme
			/// and sample file names without extension; "-" marks a menu separator row.
			/// </summary>
			public string FileType;
			/// <summary>
			/// Semicolon-separated wildcard patterns such as "*.h;*.c"; FindLangByExt strips the
			/// leading '*' from each before comparing.
			/// </summary>
			public string FileExt;
			public string Description;
			/// <summary>
			/// Full path of a scheme file found under the Schemes folder, empty until Window_Loaded
			/// finds one.
			/// </summary>
			public string SchemeName;
			/// <summary>
			/// Full path of a sample text file found under the Text folder, empty until
			/// Window_Loaded finds one; empty rows get no New or Samples menu entry.
			/// </summary>
			public string FileName;

			public LanguageInfo(string AFileType, string AFileExt, string ADescription)
			{
				this.FileType = AFileType;
				this.FileExt = AFileExt;
				this.Description = ADescription;
				this.FileName = string.Empty;
				this.SchemeName = string.Empty;
			}
		};

		/// <summary>
		/// Row shown in the class and member combo boxes; Tag holds the ISyntaxNode that selecting
		/// the row jumps to.
		/// </summary>
		private class ComboBoxItemData
		{
			private string _text;
			private int _imageIndex;
			private object _tag;

			public string Text { get { return _text; } set { _text = value; } }
			public int ImageIndex { get { return _imageIndex; } set { _imageIndex = value; } }
			public object Tag { get { return _tag; } set { _tag = value; } }
		};

		/// <summary>
		/// Row shown in the error list; Col and Line are the error position's X and Y as strings,
		/// and Tag keeps the ISyntaxError itself.
		/// </summary>
		private class ListViewItemData
		{
			private string _description;
			private string _col;
			private string _line;
			private object _tag;
			private int _imageIndex;

			public string Description { get { return _description; } set { _description = value; } }
			public string Col { get { return _col; } set { _col = value; } }
			public string Line { get { return _line; } set { _line = value; } }
			public object Tag { get { return _tag; } set { _tag = value; } }
			public int ImageIndex { get { return _imageIndex; } set { _imageIndex = value; } }
		};

		/// <summary>
		/// Mirrors a syntax tree into a TreeView and tries to keep the user's expanded branches,
		/// selection and first node across rebuilds by matching full header paths.
		/// </summary>
		public class SampleExplorer
		{
			/// <summary>
			/// Icon indexes come in bands of cImageDelta: a base icon from IsValidNode plus 10, 20
			/// or 30 from ScopeImageIndex for private, protected or public.
			/// </summary>
			private const int cDotImage = 0, cEnumFieldImage = 1, cNameSpaceImage = 2,
				cClassImage = 3, cConstImage = 4, cDelegateImage = 5, cEnumImage = 6, cEventImage = 7,
				cFieldImage = 8, cInterfaceImage = 9, cMethodImage = 10, cPropImage = 11,
				cStructImage = 12, cImageDelta = 10;
			private TreeView explorer;
			/// <summary>
			/// Set of identifier names from the last build, with name as both key and value;
			/// cleared at the start of every BuildSyntaxTree.
			/// </summary>
			protected internal Hashtable items;
			/// <summary>
			/// Full path of the item selected before the last rebuild, compared against new paths
			/// in AfterRefresh.
			/// </summary>
			private string selectedNode = string.Empty;
			private string topNode = string.Empty;

			public SampleExplorer()
			{
				items = new Hashtable();
			}

			/// <summary>
			/// Walks the tree depth-first and records the full path of each expanded item; children
			/// of collapsed items are not visited, so only visible expanded branches are saved.
			/// </summary>
			private void BeforeRefresh(System.Collections.ArrayList list, ItemCollection nodes)
			{
				foreach (TreeViewItem item in nodes)
					if (item.IsExpanded)
					{
						list.Add(GetFullPath(item));
						BeforeRefresh(list, item.Items);
					}
			}

			/// <summary>
			/// Captures state before the tree is cleared: the path of the first item, the path of
			/// the selected item and the list of expanded paths. Must run before Items.Clear, since
			/// the paths are read from the live containers.
			/// </summary>
			private void BeforeRefresh(System.Collections.ArrayList list)
			{
				TreeViewItem item = explorer.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
				topNode = item != null ? GetFullPath(item) : string.Empty;
				selectedNode = explorer.SelectedItem != null ? GetFullPath((TreeViewItem)explorer.SelectedItem) : string.Empty;
				list.Clear();
				BeforeRefresh(list, explorer.Items);
			}

			/// <summary>
			/// Looks for itemToSelect among direct children first, then descends depth-first. Each
			/// child is expanded so its containers exist, and its old expanded state is put back
			/// when the target is not below it, so a failed search leaves the tree as it was.
			/// </summary>
			private bool ExpandAndSelectItem(ItemsControl container, object itemToSelect)
			{
				foreach (object item in container.Items)
				{
					if (item == itemToSelect)
					{
						TreeViewItem tvItem = container.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
						if (tvItem != null)
						{
							tvItem.IsSelected = true;
							tvItem.BringIntoView();
							tvItem.Focus();
							return true;
						}
					}
				}

				foreach (object item in container.Items)
				{
					TreeViewItem tvItem = container.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
					if (tvItem != null && tvItem.Items.Count > 0)
					{
						bool oldState = tvItem.IsExpanded;
						tvItem.IsExpanded = true;
						if (!ExpandAndSelectItem(tvItem, itemToSelect))
						{
							tvItem.IsExpanded = oldState;
						}
						else
							return true;
					}
				}
				return false;
			}

			/// <summary>
			/// After a rebuild, re-expands every item whose full path was saved, and returns
			/// through the ref parameters the first items whose paths equal the old selected and
			/// top paths.
			/// </summary>
			private void AfterRefresh(System.Collections.ArrayList list, ItemCollection nodes, ref TreeViewItem selNode, ref TreeViewItem tNode)
			{
				foreach (TreeViewItem node in nodes)
				{
					string name = GetFullPath(node);
					if (selNode == null && name == selectedNode)
						selNode = node;
					if (tNode == null && name == topNode)
						tNode = node;
					if (node.Items.Count > 0 && list.IndexOf(name) >= 0)
						node.IsExpanded = true;
					AfterRefresh(list, node.Items, ref selNode, ref tNode);
				}
			}

			/// <summary>
			/// Climbs the visual tree rather than the logical one to find the enclosing
			/// TreeViewItem; returns null for a top-level item.
			/// </summary>
			private TreeViewItem GetParentItem(TreeViewItem item)
			{
				for (DependencyObject search = System.Windows.Media.VisualTreeHelper.GetParent(item); search != null; 
					search = System.Windows.Media.VisualTreeHelper.GetParent(search))
				{
					if (search is TreeViewItem)
						return (TreeViewItem)search;
				}
				return null;
			}

			/// <summary>
			/// Joins headers from the root down with dots. For an item "Class : Foo" under
			/// "Namespace : Bar" the result is "Namespace : Bar.Class : Foo". Two siblings with the
			/// same header give the same path, so the first one found wins in AfterRefresh.
			/// </summary>
			private string GetFullPath(TreeViewItem node)
			{
				if (node == null)
					throw new ArgumentNullException();

				string result = Convert.ToString(node.Header);
				for (TreeViewItem parent = GetParentItem(node); parent != null; parent = GetParentItem(parent))
					result = parent.Header + "." + result;

				return result;
			}

			/// <summary>
			/// Restores state after a rebuild: expansion first, then selection through
			/// ExpandAndSelectItem, then the first node's expanded state from whether its path was
			/// in the saved list.
			/// </summary>
			private void AfterRefresh(System.Collections.ArrayList list)
			{
				TreeViewItem tNode = null, selNode = null;

				AfterRefresh(list, explorer.Items, ref selNode, ref tNode);
				
				if (selNode != null)
				{
					ExpandAndSelectItem(explorer, selNode);
				}
				if (tNode != null)
					tNode.IsExpanded = list.IndexOf(topNode) >= 0;
			}

			/// <summary>
			/// Maps the node's Modifier attribute, compared case-insensitively, to an icon band
			/// offset: private 10, protected 20, public 30. With no recognized modifier the offset
			/// is 10 when isScopedImage is true and 0 otherwise. For a public method, 10 from
			/// IsValidNode plus 30 gives 40.
			/// </summary>
			public static int ScopeImageIndex(ISyntaxNode node, bool isScopedImage)
			{
				ISyntaxAttribute attr = node.FindAttribute(VelneNo.Syntax.CodeCompletion.NetNodeType.Modifier.ToString());
				if (attr != null)
				{
					string v = attr.Value.ToString().ToLower();
					if (v == "private")
						return cImageDelta;
					if (v == "protected")
						return cImageDelta * 2;
					if (v == "public")
						return cImageDelta * 3;
				}
				return isScopedImage ? cImageDelta : 0;
			}

			/// <summary>
			/// Node kinds whose names are recorded in items; Using, Header and File nodes are shown
			/// in the tree but not recorded.
			/// </summary>
			private bool IsIdentNode(NetNodeType nodeType)
			{
				switch (nodeType)
				{
					case NetNodeType.Namespace: case NetNodeType.Class: case NetNodeType.Structure:
					case NetNodeType.Interface: case NetNodeType.Enum: case NetNodeType.Field: case NetNodeType.Method:
					case NetNodeType.Constructor: case NetNodeType.Destructor: case NetNodeType.Delegate: case NetNodeType.Property:
					case NetNodeType.Event: case NetNodeType.Indexer:
						return true;
				}
				return false;
			}

			/// <summary>
			/// Decides which node kinds get a tree item and gives their base icon index; index is
			/// -1 and the result false for any other kind. Header and Using share the value 2 with
			/// the namespace icon constant.
			/// </summary>
			public static bool IsValidNode(NetNodeType nodeType, out int index)
			{
				bool result = false;
				switch (nodeType)
				{
					case NetNodeType.File:
						result = true; index = 0; break;
					case NetNodeType.Namespace:
						result = true; index = 0 * cImageDelta + cNameSpaceImage; break;
					case NetNodeType.Header:
						result = true; index = 0 * cImageDelta + 2; break;
					case NetNodeType.Using:
						result = true; index = 0 * cImageDelta + 2; break;
					case NetNodeType.Method:
						result = true; index = cMethodImage; break;
					case NetNodeType.Constructor:
						result = true; index = cMethodImage; break;
					case NetNodeType.Indexer:
						result = true; index = cPropImage; break;
					case NetNodeType.Destructor:
						result = true; index = cMethodImage; break;
					case NetNodeType.Event:
						result = true; index = cEventImage; break;
					case NetNodeType.Enum:
						result = true; index = 0 * cImageDelta + cEnumImage; break;
					case NetNodeType.Structure:
						result = true; index = 0 * cImageDelta + cStructImage; break;
					case NetNodeType.Delegate:
						result = true; index = 0 * cImageDelta + cDelegateImage; break;
					case NetNodeType.Field:
						result = true; index = cFieldImage; break;
					case NetNodeType.Property:
						result = true; index = cPropImage; break;
					case NetNodeType.Interface:
						result = true; index = cInterfaceImage; break;
					case NetNodeType.Class:
						result = true; index = cClassImage; break;
					default:
						result = false; index = -1; break;
				}
				return result;
			}

			private bool IsNodeExist(ItemCollection nodes, string nodeName)
			{
				foreach (TreeViewItem node in nodes)
				{
					if (node.Header.ToString() == nodeName)
						return true;

					if (IsNodeExist(node.Items, nodeName))
						return true;
				}
				return false;
			}

			/// <summary>
			/// Adds an item for a displayable node with the header "Kind : Name", then recurses
			/// into children. Children of a node that is not displayed are attached to the same
			/// parent collection, so the node is skipped without losing its subtree.
			/// </summary>
			private void BuildNode(ItemCollection nodes, ISyntaxNode snode)
			{
				TreeViewItem newNode = null;
				int imageIndex = -1;

				if (IsValidNode((NetNodeType)snode.NodeType, out imageIndex))
				{
					string capt = ((NetNodeType)snode.NodeType).ToString() + " : " + snode.Name;
					newNode = new TreeViewItem();
					// TreeViewItem.Name cannot hold dots, so dotted names such as "System.IO" are
					// stored as "SystemIO".
					newNode.Name = snode.Name.Replace(".", "");
					nodes.Add(newNode);
					newNode.Header = capt;

					// Kinds above cClassImage (delegate, enum, field and others) count as scoped,
					// so with no modifier they still get the +10 band.
					imageIndex += ScopeImageIndex(snode, imageIndex > cClassImage);
					newNode.Tag = snode;
					if (snode.Name != string.Empty && IsIdentNode((NetNodeType)snode.NodeType))
						items[snode.Name] = snode.Name;
				}
				if (snode.ChildList != null)
					foreach (ISyntaxNode n in snode.ChildList)
						BuildNode(newNode != null ? newNode.Items : nodes, n);
			}

			/// <summary>
			/// Saves expansion state, clears and refills the tree, then restores state in finally
			/// so the tree is put back even if building throws. A null tree leaves the TreeView
			/// empty.
			/// </summary>
			private void BuildSyntaxTree(ISyntaxTree tree, TreeView treeView)
			{
				items.Clear();
				System.Collections.ArrayList expList = new System.Collections.ArrayList();
				this.BeforeRefresh(expList);
				try
				{
					treeView.Items.Clear();
					if (tree != null)
						BuildNode(treeView.Items, tree.Root);
				}
				finally
				{
					this.AfterRefresh(expList);
				}
			}

			/// <summary>
			/// Does nothing until ExplorerTree has been assigned, which Window_Loaded does.
			/// </summary>
			public void UpdateExplorer(ISyntaxTree syntaxTree)
			{
				if (explorer == null)
					return;

				BuildSyntaxTree(syntaxTree, explorer);
			}

			public TreeView ExplorerTree { get { return explorer; } set {explorer = value; } }
		};

		/// <summary>
		/// Menu caption for the blank-file entry; it matches no description, so NewClick falls back
		/// to a "Noname" file name and index -1.
		/// </summary>
		private const string sBlank = "Blank File";
		/// <summary>
		/// Format string for the explorer menu item; {0} is "Open" or "Close".
		/// </summary>
		private const string sOpenExplorer = "{0} Code Explorer";
		private SampleExplorer explorer;
		private SyntaxSettings globalSettings;
		/// <summary>
		/// Node collection filled by FindReferences and cleared whenever the source changes;
		/// created in Window_Loaded.
		/// </summary>
		private SyntaxNodes references;
		/// <summary>
		/// Order matters: FindLangByExt returns the first row whose pattern matches, so ".html"
		/// resolves to the plain HTML row before the script-in-HTML rows, and FilterIndex in the
		/// save dialog is this index plus one.
		/// </summary>
		private LanguageInfo[] LangItems = 
		{
			new LanguageInfo("c#", "*.cs", "C#"),
			new LanguageInfo("vb_net", "*.vb", "Visual Basic NET"),
			new LanguageInfo("java", "*.java", "Java"),
			new LanguageInfo("c", "*.h;*.c", "ANSI C"),
			new LanguageInfo("vbs_script", "*.vbs", "VB Script"),
			new LanguageInfo("java_script", "*.js", "Java Script"),
			new LanguageInfo("xml", "*.xml", "XML"),
			new LanguageInfo("html", "*.htm;*.html","HTML"),

			new LanguageInfo("-","",""),
			new LanguageInfo("perl", "*.pl", "Perl"),
			new LanguageInfo("php", "*.php", "PHP"),
			new LanguageInfo("python", "*.py", "Python"),
			new LanguageInfo("assembler", "*.asm", "Assembler "),
			new LanguageInfo("delphi", "*.pas;*.bpg;*.dpr;*.dpk", "Delphi"),
			new LanguageInfo("c++builder", "*.hpp;*.cpp", "C++ Builder "),
			new LanguageInfo("sql_oracle", "*.sql", "SQL"),
			new LanguageInfo("tcltk", "*.tcl", "TclTk"),
			new LanguageInfo("il", "*.il", "MSIL"),

			new LanguageInfo("-","",""),
			new LanguageInfo("batch", "*.bat", "Command Prompt"),
			new LanguageInfo("ini", "*.ini", "Ini files"),
			new LanguageInfo("unix_shell", "*.sh;*.csh", "Unix Shell"),
			new LanguageInfo("dfm_files", "*.dfm;*.xfm", "DFM File"),
			new LanguageInfo("text", "*.txt", "Text files"),

			new LanguageInfo("-","",""),
			new LanguageInfo("html_with_scripts", "*.htm;*.html","ASP, VB, PHP, Java Scripts in HTML"),
			new LanguageInfo("vbs_script_html", "*.htm;*.html","VB Script in HTML"),
			new LanguageInfo("xml_with_scripts", "*.xml", "PHP, VB, Java Scripts in XML"),

			new LanguageInfo("all", "*.*", "All files")
		};
		/// <summary>
		/// Maps each TabItem to the TextEditor it hosts; every lookup of the active editor goes
		/// through this table.
		/// </summary>
		private System.Collections.Hashtable editors = new System.Collections.Hashtable();
		/// <summary>
		/// Base folder holding the Schemes and Text folders; Window_Loaded may move it up to
		/// several parent levels.
		/// </summary>
		private string dir = System.AppDomain.CurrentDomain.BaseDirectory + "\\";
		private int errImageIndex = 43;
		private SaveFileDialog saveFileDialog = new SaveFileDialog();
		private OpenFileDialog openFileDialog = new OpenFileDialog() { Multiselect = false };
		private CompanyInfo companyInfo;
		/// <summary>
		/// Non-zero while UpdateClasses or UpdateMethods set a combo selection in code, so
		/// cbMethods_SelectionChanged can ignore those changes instead of moving the caret.
		/// </summary>
		private int updateCount;

		public MainWindow()
		{
			InitializeComponent();

			explorer = new SampleExplorer();
		}

		/// <summary>
		/// Cuts at the last dot only, so "c#.xml" becomes "c#" and "a.b.txt" becomes "a.b"; names
		/// without a dot are returned unchanged.
		/// </summary>
		string RemoveFileExt(string fileName)
		{
			int i = fileName.LastIndexOf(".");
			if (i < 0)
				return fileName;
			else
				return fileName.Substring(0, i);
		}

		/// <summary>
		/// Returns the last path part, or empty for an empty input; the name need not exist on
		/// disk.
		/// </summary>
		string ExtractFileName(string fileName)
		{
			if (fileName != string.Empty)
			{
				FileInfo fileInfo = new FileInfo(fileName);
				return fileInfo.Name;
			}
			else
				return string.Empty;
		}
		/// <summary>
		/// Returns the extension with its dot, such as ".cs", or empty when the input is empty or
		/// has no extension.
		/// </summary>
		string ExtractFileExt(string fileName)
		{
			if (fileName != string.Empty)
			{
				FileInfo fileInfo = new FileInfo(fileName);
				return fileInfo.Extension;
			}
			else
				return string.Empty;
		}
		/// <summary>
		/// Case-insensitive match on FileType; -1 when nothing matches.
		/// </summary>
		int FindLangByName(string name)
		{
			for (int i = 0; i < LangItems.Length; i++)
				if (string.Compare(LangItems[i].FileType, name, true) == 0)
					return i;

			return -1;
		}

		/// <summary>
		/// Case-insensitive match on Description, as used for menu headers; -1 when nothing
		/// matches.
		/// </summary>
		int FindLangByDesc(string desc)
		{
			for (int i = 0; i < LangItems.Length; i++)
				if (string.Compare(LangItems[i].Description, desc, true) == 0)
					return i;

			return -1;
		}

		/// <summary>
		/// Compares the extension with each pattern minus its first character. For ".CS", "*.cs"
		/// becomes ".cs" and matches row 0 because both sides are lower-cased. Rows with an empty
		/// FileExt, such as separators, are skipped.
		/// </summary>
		int FindLangByExt(string ext)
		{
			for (int i = 0; i < LangItems.Length; i++)
			{
				string[] lexs = LangItems[i].FileExt != string.Empty ? LangItems[i].FileExt.Split(';') : null;
				if (lexs != null)
					foreach (string lex in lexs)
						if (lex != string.Empty && lex.Substring(1).ToLower() == ext.ToLower())
							return i;
			}
			return -1;
		}

		/// <summary>
		/// Builds a new lexer for the row at index. An out-of-range index, including -1, uses an
		/// empty row and so falls to the generic Parser. isSpecialScheme is false only for that
		/// generic Parser case, which tells NewFile to load a scheme file instead.
		/// </summary>
		ILexer GetLexer(int index, out bool isSpecialScheme)
		{
			isSpecialScheme = true;
			LanguageInfo info = index >= 0 && index < LangItems.Length ? LangItems[index] : new LanguageInfo("","","");
			ILexer result = null;

			switch(info.FileType)
			{
				case "c" :
					result = new CParser(); break;
				case "c#" :
					result = new CsParser(); break;
				case "java":
					result = new JsParser(); break;
				case "vb_net" :
					// The VB.NET parser also has RegisterAllAssemblies called on it before use.
					result = new VbParser();
					((VbParser)result).RegisterAllAssemblies();
					break;
				case "xml" :
					result = new XmlParser(); break;
				case "html" :
					result = new HtmlParser(); break;
				case "java_script" :
					result = new JavaScriptParser(); break;
				case "vbs_script" :
					result = new VbScriptParser();
					((VbScriptParser)result).CompletionRepository.MemberLookup += new MemberLookupEvent(CompletionRepository_MemberLookup);
					break;
				default:
					isSpecialScheme = false;
					result = new Parser(); break;
			}

			// Any lexer that is a syntax parser gets code completion switched on in addition to
			// its existing options.
			if (result is VelneNo.Syntax.ISyntaxParser)
			{
				ISyntaxParser parser = (ISyntaxParser)result;
				parser.Options |= VelneNo.Syntax.SyntaxOptions.CodeCompletion;
			}

			return result;
		}

		/// <summary>
		/// Answers member lookups from the VB Script completion repository: a node of type
		/// Implements is reported as resolving to int; other members are left untouched.
		/// </summary>
		void CompletionRepository_MemberLookup(object sender, VelneNo.Syntax.MemberLookupEventArgs args)
		{
			if (args.Member is ISyntaxNode)
			{
				ISyntaxNode node = args.Member as ISyntaxNode;
				if (node.NodeType == (int)NetNodeType.Implements)
					args.Result = typeof(int);

			}
		}

		/// <summary>
		/// Wires a new editor to the shared context menu, its lexer and the change handlers,
		/// applies globalSettings through UpdateEdit, and registers its source with
		/// BookMarkManager. globalSettings must already exist, so this can only run after
		/// Window_Loaded has created it.
		/// </summary>
		private void InitEditor(VelneNo.Editor.Wpf.TextEditor edit, ILexer lexer)
		{
			System.Windows.Controls.ContextMenu menu = (System.Windows.Controls.ContextMenu)this.Resources["cmMain"];
			edit.ContextMenu = menu;

			edit.Source.Lexer = lexer;
			edit.SourceStateChanged += new NotifyEvent(SourceStateChanged);
			edit.Selection.SelectionChanged += new EventHandler(SelectionChanged);

			edit.MouseWheel += new MouseWheelEventHandler(syntaxEdit1_MouseWheel);
			UpdateEdit(edit);
			edit.Source.BookMarks.Shared = true;
			edit.SearchGlobal = true;
			BookMarkManager.Register(edit.Source);
		}

		/// <summary>
		/// Creates a tab with its own TextSource and editor for fileName, loads the file when it
		/// exists on disk, and makes the tab current. With index -1 the language is chosen by
		/// extension. The name may be a plain description such as "C#", which only becomes the tab
		/// header.
		/// </summary>
		private void NewFile(string fileName, int index)
		{
			if (index == -1)
				index = FindLangByExt(this.ExtractFileExt(fileName));

			bool isSpecial;
			ILexer lexer = GetLexer(index, out isSpecial);
			TextSource textSource = new TextSource();

			// Reparse notifications drive UpdateCodeWindows, which refreshes the side panels from
			// the new tree.
			if (lexer is ISyntaxParser)
				((ISyntaxParser)lexer).TextReparsed += new EventHandler(DoReparse);

			// Scheme files are only loaded into the generic lexer; the dedicated parsers use their
			// own built-in rules.
			if (!isSpecial && index >-1 && LangItems[index].SchemeName != string.Empty)
				lexer.Scheme.LoadFile(LangItems[index].SchemeName);

			System.Windows.Controls.TabItem page = new System.Windows.Controls.TabItem();
			page.GotFocus += new RoutedEventHandler(DoGotFocus);
			page.Header = ExtractFileName(fileName);
			this.tcEditors.Items.Add(page);
			this.tcEditors.SelectedItem = page;
			TextEditor edit = new TextEditor();
			edit.TabIndex = page.TabIndex + 1;

			// The tab must be in editors before InitEditor and UpdateCodeWindows, because both
			// look up the active editor through this table.
			editors.Add(page, edit);
			edit.Source = textSource;
			edit.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
			edit.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
			page.Content = edit;
			this.InitEditor(edit, lexer);
			SearchDialog sd = edit.SearchDialog;

			FileInfo fileInfo = new FileInfo(fileName);
			if (fileInfo.Exists)
			{
				edit.Source.LoadFile(fileName);
				edit.Source.FileName = fileName;
			}
			tcEditors.SelectedItem = page;
			this.UpdateCodeWindows();
		}

		private void NewEmptyFile(string fileName, int index)
		{
			this.NewFile(fileName, index);
			UpdateControls(false);
		}

		/// <summary>
		/// Opens the sample file of the language whose description matches; does nothing when no
		/// sample was found for it in Window_Loaded.
		/// </summary>
		private void NewSampleFile(string lang)
		{
			int index = this.FindLangByDesc(lang);
			if (index >= 0 && LangItems[index].FileName != string.Empty)
				this.OpenFile(LangItems[index].FileName, index);
		}

		private void OpenFile(string fileName, int index)
		{
			this.NewFile(fileName, index);
			UpdateControls(false);
		}

		private void OpenFile(string FileName)
		{
			OpenFile(FileName, -1);
		}

		/// <summary>
		/// The menu header is a language description; when it matches a row, that description
		/// becomes the tab name, otherwise a name such as "Noname3" is built from the current tab
		/// count plus one.
		/// </summary>
		private void NewClick(object sender, RoutedEventArgs e)
		{
			int index = this.FindLangByDesc(((sender as System.Windows.Controls.MenuItem).Header as string));
			this.NewEmptyFile(index >= 0 ? LangItems[index].Description : "Noname" + (tcEditors.Items.Count + 1).ToString(), index);
		}

		private void SampleClick(object sender, RoutedEventArgs e)
		{
			this.NewSampleFile(((sender as System.Windows.Controls.MenuItem).Header as string));
		}

		/// <summary>
		/// Returns null when no tab is selected; every command handler checks for that before using
		/// the editor.
		/// </summary>
		TextEditor GetActiveSyntaxEdit()
		{
			return tcEditors.SelectedItem != null ? ((TextEditor)editors[tcEditors.SelectedItem as System.Windows.Controls.TabItem]) : null;
		}

		private void SelectionChanged(object sender, EventArgs e)
		{
			this.UpdateControls(true);
		}
	
		/// <summary>
		/// Ctrl+wheel zoom. A delta smaller than one notch counts as one step; otherwise the step
		/// is delta / 120, negated. For delta 120 the step is -1 and the font shrinks by 0.5; for
		/// -240 the step is 2 and it grows by 1.0.
		/// </summary>
		private void syntaxEdit1_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
		{
			TextEditor edit = sender as TextEditor; 
			if (edit != null )
			{
				if (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) ||
					Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl))
				{
					int delta = e.Delta;
					if (delta != 0 && Math.Abs(delta) < 120)
						delta = -delta / Math.Abs(delta);
					else
						delta = -delta / 120;

					if (delta != 0)
					{
						edit.FontSize = edit.FontSize + 0.5f * delta;
						edit.MakeVisible(edit.Position);
					}
				}
			}
		}

		/// <summary>
		/// Refreshes controls and drops any highlighted references on every change. The state flags
		/// can combine, so one change may add up to three lines to the event log.
		/// </summary>
		private void SourceStateChanged(object sender, NotifyEventArgs e)
		{
			UpdateControls(false);
			ClearReferences();
			string item = string.Empty;

			if ((e.State & NotifyStates.Insert) != 0)
			{
				item = "Source was modified";
				this.UpdateEvents(false, item);
			}
			if ((e.State & NotifyStates.Modify) != 0)
			{
				item = string.Format("Source state changed: Modified={0}", ((TextEditor)sender).Source.Modified);
				this.UpdateEvents(false, item);
			}
			if ((e.State & NotifyStates.Reformat ) != 0)
			{
				item = "Text was formatted";
				this.UpdateEvents(false, item);
			}
		}

		private void DoReparse(object sender, EventArgs e)
		{
			this.UpdateCodeWindows();
			this.UpdateEvents(false, "Text Reparsed");
		}

		/// <summary>
		/// Sets the header for the next action before toggling: when the panel is visible now, it
		/// is about to be hidden, so the item reads "Open Code Explorer".
		/// </summary>
		private void OpenExplorer()
		{
			if (grExplorer.Visibility == Visibility.Visible)
				miCodeExplorer.Header = string.Format(sOpenExplorer, "Open");
			else
				miCodeExplorer.Header = string.Format(sOpenExplorer, "Close");

			grExplorer.Visibility = grExplorer.Visibility == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
		}

		/// <summary>
		/// Closes the selected tab and selects the one before it; closing the first tab selects the
		/// new first tab, because the index is clamped at 0.
		/// </summary>
		private void RemovePage(object sender, EventArgs e)
		{
			int i = tcEditors.SelectedIndex;
			if (tcEditors.SelectedItem != null)
				editors.Remove(tcEditors.SelectedItem);
			tcEditors.Items.Remove(tcEditors.SelectedItem);
			tcEditors.SelectedIndex = Math.Max(i - 1, 0);
		}

		private void UpdatePage(System.Windows.Controls.TabItem page, string FileName)
		{
			page.Header = ExtractFileName(FileName);
			page.ToolTip = FileName;
		}
		 
		/// <summary>
		/// Refreshes every side panel from the active editor. When the editor's lexer is not a
		/// syntax parser, parser is null, the bottom tabs are hidden and the lists are not
		/// repopulated.
		/// </summary>
		private void UpdateCodeWindows()
		{
			TextEditor edit = this.GetActiveSyntaxEdit();
			ISyntaxParser parser = null;

			if (edit != null && edit.Lexer is ISyntaxParser)
				parser = (ISyntaxParser)edit.Lexer;
			
			this.tcBottom.Visibility = (parser != null ) ? Visibility.Visible : Visibility.Hidden;
			UpdateCodeExplorer();
			FillErrors(parser);
			FillClasses(parser);
			FillMethods(parser);
		}

		/// <summary>
		/// Clearing and adding are separate, so UpdateEvents(true, "") only empties the log.
		/// </summary>
		void UpdateEvents(bool clear, string item)
		{
			if (clear) 
				this.lbEvents.Items.Clear();
	
			if (item != string.Empty)
				this.lbEvents.Items.Add(item);
		}

		/// <summary>
		/// Flattens errors from the whole tree into list rows. The list view is only rebound when a
		/// parser exists, so a tab without one leaves the previous rows in place.
		/// </summary>
		private void FillErrors(ISyntaxParser parser)
		{
			ObservableCollection<ListViewItemData> list = new ObservableCollection<ListViewItemData>();

			if (parser != null)
			{
				IList<ISyntaxError> errors = new List<ISyntaxError>();

				this.GetErrorList(ref errors, parser.SyntaxTree.Root);

				TextEditor edit = this.GetActiveSyntaxEdit();

				if (edit != null)
				{
					for (int i = 0; i < errors.Count; i++)
					{
						ListViewItemData o = new ListViewItemData();
						o.Description = errors[i].Description;
						o.Col = errors[i].Position.X.ToString();
						o.Line = errors[i].Position.Y.ToString();
						o.ImageIndex = errImageIndex;
						o.Tag = errors[i];
						list.Add(o);
					}
				}
				this.lvErrors.ItemsSource = list;
			}
		}

		/// <summary>
		/// Selects the class row whose node encloses the caret, walking from the node at the caret
		/// up through its parents until one is found in the combo. When none matches, the first row
		/// is shown in gray. updateCount is raised for the duration so the programmatic selection
		/// does not move the caret.
		/// </summary>
		void UpdateClasses(ISyntaxParser parser)
		{
			if (parser != null)
			{
				updateCount++;
				try
				{
					TextEditor edit = this.GetActiveSyntaxEdit();
					if (edit != null)
					{
						int selectedIndex = -1;
						for (ISyntaxNode node = parser.GetNodeAt(edit.Position); node != null; node = node.Parent)
						{
							for (int i = 0; i < cbClasses.Items.Count; i++)
								if (((ComboBoxItemData)cbClasses.Items[i]).Tag == node)
								{
									selectedIndex = i;
									break;
								}
							if (selectedIndex >= 0)
								break;
						}

						if (selectedIndex >= 0)
						{
							cbClasses.SelectedIndex = selectedIndex;
							cbClasses.Foreground = SystemColors.WindowTextBrush;
						}
						else
						{
							if (cbClasses.Items.Count > 0)
								cbClasses.SelectedIndex = 0;

							cbClasses.Foreground = Brushes.Gray;
						}
					}
				}
				finally
				{
					updateCount--;
				}
			}
		}

		/// <summary>
		/// Lists every class and structure in the tree with its dotted name and a scoped icon, then
		/// syncs the selection to the caret. Base index 2 is the cutoff for scoped icons here,
		/// while BuildNode uses cClassImage (3).
		/// </summary>
		private void FillClasses(ISyntaxParser parser)
		{
			ObservableCollection<ComboBoxItemData> list = new ObservableCollection<ComboBoxItemData>();

			if (parser != null)
			{
				IList<ISyntaxNode> nodes = new List<ISyntaxNode>();
				this.GetNodeList(ref nodes, parser.SyntaxTree.Root, new NetNodeType[] { NetNodeType.Class, NetNodeType.Structure});

				foreach (ISyntaxNode node in nodes)
				{
					ComboBoxItemData o = new ComboBoxItemData();
					o.Tag = node;
					o.Text = GetFormattedText(node);
					int i = 0;
					SampleExplorer.IsValidNode((NetNodeType)node.NodeType, out i);
					i += SampleExplorer.ScopeImageIndex(node, i > 2);
					o.ImageIndex = i;
					list.Add(o);
				}
				this.cbClasses.ItemsSource = list;
			}
			this.UpdateClasses(parser);
		}

		/// <summary>
		/// Joins with single spaces, skipping empty parts after the first. The first part is kept
		/// even when empty, so ["", "int", "x"] gives "int x".
		/// </summary>
		private string JoinWithSpace(string[] arr)
		{
			string text = string.Empty;

			foreach (string e in arr)
			{
				if (text == string.Empty)
					text = e;
				else if (e != string.Empty)
					text += " " + e;
			}
			return text;
		}

		/// <summary>
		/// Builds a parenthesized parameter list from Parameter children. For parameters int x and
		/// string y the result is "(int x, string y)". Modifier and Passing values are prefixed
		/// with a space, so a ref parameter gives " ref int x" inside the parentheses.
		/// </summary>
		private string GetParamText(ISyntaxNode node)
		{
			string result = string.Empty;
			ISyntaxNode parametersNode = node.FindNode((int)NetNodeType.Parameters);
			if (parametersNode != null && parametersNode.HasChildren)
				foreach (ISyntaxNode paramNode in parametersNode.ChildList)
				{
					if (paramNode.NodeType == (int)NetNodeType.Parameter)
					{
						string s = string.Empty, s2 = string.Empty;
						if (paramNode.HasAttributes)
						{
							foreach (ISyntaxAttribute attr in paramNode.AttributeList)
							{
								if (attr.Name == NetNodeType.Modifier.ToString() || attr.Name == NetNodeType.Passing.ToString())
									s += " " + (attr.Value as string);
								if (attr.Name == NetNodeType.Type.ToString())
									s2 = attr.Value as string;
							}
						}
						string ss = JoinWithSpace(new string[] { s, s2, paramNode.Name });
						result = result != string.Empty ? result + ", " + ss : ss;
					}
				}
			return "(" + result + ")";
		}

		private bool IsParamNode(NetNodeType nodeType)
		{
			return (nodeType == NetNodeType.Method || nodeType == NetNodeType.Constructor || nodeType == NetNodeType.Destructor);
		}

		/// <summary>
		/// Classes and structures get their dotted path from named ancestors, such as "Bar.Foo".
		/// Methods, constructors and destructors get their name plus a parameter list, which is
		/// never empty, so a method without parameters shows "Run()". Every other kind shows its
		/// name alone.
		/// </summary>
		private string GetFormattedText(ISyntaxNode node)
		{
			string result = string.Empty;
			if (node != null)
			{
				if (node.NodeType == (int)NetNodeType.Class || node.NodeType == (int)NetNodeType.Structure)
				{
					result = node.Name;
					for (ISyntaxNode n = node.Parent; n != null; n = n.Parent)
						result = n.Name != string.Empty ? string.Format("{0}.{1}", n.Name, result) : result;
				}
				else
				{
					result = IsParamNode((NetNodeType)node.NodeType) ? GetParamText(node) : string.Empty;
					result = result != string.Empty ? string.Format("{0}{1}", node.Name, result) : node.Name;
				}
			}
			return result;
		}

		/// <summary>
		/// Same pattern as FillClasses for members: methods, constructors, destructors, fields,
		/// properties and events, each with a formatted caption and scoped icon.
		/// </summary>
		private void FillMethods(ISyntaxParser parser)
		{
			ObservableCollection<ComboBoxItemData> list = new ObservableCollection<ComboBoxItemData>();
			if (parser != null)
			{
				IList<ISyntaxNode> nodes = new List<ISyntaxNode>();
				this.GetNodeList(ref nodes, parser.SyntaxTree.Root, new NetNodeType[] { NetNodeType.Method, NetNodeType.Constructor, NetNodeType.Destructor,
																NetNodeType.Field, NetNodeType.Property, NetNodeType.Event});
				foreach (ISyntaxNode node in nodes)
				{
					ComboBoxItemData o = new ComboBoxItemData();
					o.Tag = node;
					o.Text = GetFormattedText(node);
					int i = 0;
					SampleExplorer.IsValidNode((NetNodeType)node.NodeType, out i);
					i += SampleExplorer.ScopeImageIndex(node, i > 2);
					o.ImageIndex = i;
					list.Add(o);
				}
				this.cbMethods.ItemsSource = list;
			}
			this.UpdateMethods(parser);
		}

		/// <summary>
		/// Mirror of UpdateClasses for the member combo: the innermost listed member that encloses
		/// the caret is selected, or the first row is shown in gray, with updateCount held above
		/// zero meanwhile.
		/// </summary>
		void UpdateMethods(ISyntaxParser parser)
		{
			if (parser != null)
			{
				updateCount++;
				try
				{
					TextEditor edit = this.GetActiveSyntaxEdit();
					if (edit != null)
					{
						int selectedIndex = -1;
						for (ISyntaxNode node = parser.GetNodeAt(edit.Position); node != null; node = node.Parent)
						{
							for (int i = 0; i < cbMethods.Items.Count; i++)
								if (((ComboBoxItemData)cbMethods.Items[i]).Tag == node)
								{
									selectedIndex = i;
									break;
								}
							if (selectedIndex >= 0)
								break;
						}

						if (selectedIndex >= 0)
						{
							cbMethods.SelectedIndex = selectedIndex;
							cbMethods.Foreground = SystemColors.WindowTextBrush;
						}
						else
						{
							if (cbMethods.Items.Count > 0)
								cbMethods.SelectedIndex = 0;

							cbMethods.Foreground = Brushes.Gray;
						}
					}
				}
				finally
				{
					updateCount--;
				}
			}
		}

		/// <summary>
		/// Depth-first collection of every node's errors into list, parents before children.
		/// </summary>
		private void GetErrorList(ref IList<ISyntaxError> list, ISyntaxNode root)
		{
			if (root != null)
			{
				if (root.HasErrors)
				{
					foreach (ISyntaxError e in root.Errors)
						list.Add(e);
				}
				if (root.HasChildren)
				{
					foreach (ISyntaxNode node in root.ChildList)
						GetErrorList(ref list, node);
				}
			}
		}

		/// <summary>
		/// Depth-first collection of nodes whose type is in types; a node is added at most once,
		/// and its children are searched whether or not it matched.
		/// </summary>
		private void GetNodeList(ref IList<ISyntaxNode> list, ISyntaxNode root, NetNodeType[] types)
		{
			if (root != null)
			{
				foreach (NetNodeType nodeType in types)
					if (root.NodeType == (int)nodeType)
					{
						list.Add(root);
						break;
					}

				if (root.HasChildren)
				{
					foreach (ISyntaxNode node in root.ChildList)
						GetNodeList(ref list, node, types);
				}
			}
		}

		/// <summary>
		/// XML documents and non-parser lexers pass a null tree, which empties the explorer. The
		/// editor is repainted afterwards.
		/// </summary>
		private void UpdateCodeExplorer()
		{
			TextEditor edit = this.GetActiveSyntaxEdit();
			if (edit != null && edit.Lexer is ISyntaxParser && !(edit.Lexer is XmlParser))
				explorer.UpdateExplorer((edit.Lexer as ISyntaxParser).SyntaxTree);
			else
				explorer.UpdateExplorer(null);
			if (edit != null)
				edit.Invalidate();
		}
		
		/// <summary>
		/// Moves the caret to the source position stored in the selected tree item's Tag.
		/// </summary>
		private void MoveToContext()
		{
			TreeViewItem node = (TreeViewItem)tvSyntax.SelectedItem;
			if (node != null)
			{
				TextEditor edit = this.GetActiveSyntaxEdit();
				System.Drawing.Point pos = new System.Drawing.Point(-1,-1);
				if (edit != null && node.Tag is ISyntaxNode)
				{
					pos = ((ISyntaxNode)node.Tag).Position;
					edit.Position = pos;
					edit.Focus();
				}
			}
		}

		/// <summary>
		/// Find, Replace and Go To follow whether an editor exists. Cut, Copy and Paste are only
		/// updated when selection is true, so other calls leave them as they were.
		/// </summary>
		private void EnableContextMenuItem(MenuItem item, TextEditor edit, bool enabled, bool selection)
		{
			switch (item.Name)
			{
				case "cmiFind":
				case "cmiReplace":
				case "cmiGoto":
					item.IsEnabled = enabled; break;
				case "cmiCut":
					if (selection)
						item.IsEnabled = enabled && edit.Selection.CanCut();
					break;
				case "cmiCopy":
					if (selection)
						item.IsEnabled = enabled && edit.Selection.CanCopy();
					break;
				case "cmiPaste":
					if (selection)
						item.IsEnabled = enabled && edit.Selection.CanPaste();
					break;
			}
		}

		/// <summary>
		/// The &amp;&amp; checks short-circuit, so CanUndo and the selection checks are never
		/// reached when there is no active editor.
		/// </summary>
		private void UpdateMenu(bool selection)
		{
			TextEditor edit = this.GetActiveSyntaxEdit();
			bool enabled = edit != null;

			miSave.IsEnabled = enabled;
			miSaveAs.IsEnabled = enabled;

			miFind.IsEnabled = enabled;
			miReplace.IsEnabled = enabled;
			miGoto.IsEnabled = enabled;
			miSelectAll.IsEnabled = enabled;

			miUndo.IsEnabled = enabled && edit.Source.CanUndo();
			miRedo.IsEnabled = enabled && edit.Source.CanRedo();

			if (selection)
			{
				miCut.IsEnabled = enabled && edit.Selection.CanCut();
				miCopy.IsEnabled = enabled && edit.Selection.CanCopy();
				miPaste.IsEnabled = enabled && edit.Selection.CanPaste();
			}

			ContextMenu menu = (ContextMenu)this.Resources["cmMain"];
			if (menu != null)
				for (int i = 0; i < menu.Items.Count; i++)
				{
					if (menu.Items[i] is MenuItem)
					{
						EnableContextMenuItem((MenuItem)menu.Items[i], edit, enabled, selection);
					}
				}
		}

		/// <summary>
		/// Links each toolbar button to its menu item through Tag.
		/// </summary>
		private void UpdateToolBar()
		{
			tsbOpen.Tag = miOpen;
			tsbSave.Tag = miSave;

			tsbCut.Tag = miCut;
			tsbCopy.Tag = miCopy;
			tsbPaste.Tag = miPaste;

			tsbUndo.Tag = miUndo;
			tsbRedo.Tag = miRedo;

			tsbFind.Tag = miFind;
			tsbReplace.Tag = miReplace;

			tsbPrintPreview.Tag = miPrintPreview;
			tsbPrint.Tag = miPrint;
		}

		/// <summary>
		/// Called on selection changes with true and on other changes with false; false skips the
		/// clipboard-related items.
		/// </summary>
		private void UpdateControls(bool selection)
		{
			UpdateMenu(selection);
			UpdateToolBarButtons(selection);
			UpdateStatusBar();

			TextEditor edit = GetActiveSyntaxEdit();
			ISyntaxParser parser = null;
			if (edit != null && edit.Lexer is ISyntaxParser)
				parser = (ISyntaxParser)edit.Lexer;
			UpdateClasses(parser);
			UpdateMethods(parser);
			pnCombo.Visibility = tcEditors.SelectedItem != null ? Visibility.Visible : Visibility.Hidden;
		}

		private void UpdateToolBarButtons(bool selection)
		{
			TextEditor edit = this.GetActiveSyntaxEdit();
			bool enabled = edit != null;
			tsbSave.IsEnabled = enabled;

			tsbUndo.IsEnabled = enabled && edit.Source.CanUndo();
			tsbRedo.IsEnabled = enabled && edit.Source.CanRedo();

			tsbFind.IsEnabled = enabled;
			tsbReplace.IsEnabled = enabled;

			if (selection)
			{
				tsbCut.IsEnabled = enabled && edit.Selection.CanCut();
				tsbCopy.IsEnabled = enabled && edit.Selection.CanCopy();
				tsbPaste.IsEnabled = enabled && edit.Selection.CanPaste();
			}
		}

		/// <summary>
		/// Copies the values first so UpdateEdit runs over a fixed snapshot of the table.
		/// </summary>
		private void UpdateEdits()
		{
			ArrayList list = new ArrayList(editors.Values);
			for (int i = 0; i < list.Count; i++)
				UpdateEdit((TextEditor)list[i]);
		}

		bool IsSpecialLexer(ILexer lexer)
		{
			return (lexer is VelneNo.Syntax.ISyntaxParser);
		}

		/// <summary>
		/// Lexers that are syntax parsers are flagged as special when settings are applied.
		/// </summary>
		private void UpdateEdit(TextEditor edit)
		{
			globalSettings.ApplyToEdit(edit, this.IsSpecialLexer(edit.Lexer));
		}

		/// <summary>
		/// Read-only takes precedence over Modified in the status text.
		/// </summary>
		public void UpdateStatusBar()
		{
			TextEditor edit = this.GetActiveSyntaxEdit();
			if (edit != null)
			{
				this.sslPosition.Content = String.Format("Line: {0}, Char: {1}", edit.Source.Position.Y, edit.Source.Position.X);
				if (edit.Source.ReadOnly)
					sslModified.Content = "Readonly";
				else if (edit.Source.Modified)
					sslModified.Content = "Modified";
				else
					sslModified.Content = string.Empty;

				if (edit.Source.Overwrite)
					sslOverwrite.Content = "Overwrite";
				else
					sslOverwrite.Content = string.Empty;

			}
		}

		private void ClearReferences()
		{
			TextEditor edit = GetActiveSyntaxEdit();
			if (references != null && references.Count >= 0)
			{
				references.Clear();
				if (edit != null)
					edit.Invalidate();
			}
		}

		/// <summary>
		/// Looks up the declaration of the identifier at the caret. With jump false it only reports
		/// whether one exists, which the context menu uses to enable its items.
		/// </summary>
		private bool UpdateGotoDeclaration(bool jump)
		{
			bool result = false;
			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null && edit.Source.Lexer != null && edit.Source.Lexer is ISyntaxParser)
			{
				ISyntaxNode dn = ((ISyntaxParser)edit.Source.Lexer).FindDeclaration(string.Empty, edit.Position) as ISyntaxNode;
				if (dn != null)
				{
					result = true;
					if (jump)
					{
						edit.Position = dn.Position;
						edit.Invalidate();
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Selects the declaration's scope, from the declaration position to the DeclarationScope
		/// attribute's position or to the node's range end, then asks the parser to fill
		/// references. With no declaration under the caret, earlier references are cleared.
		/// </summary>
		private void FindReferences()
		{
			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null && edit.Source.Lexer != null && edit.Source.Lexer is ISyntaxParser)
			{
				ISyntaxNode dn = ((ISyntaxParser)edit.Source.Lexer).FindDeclaration(string.Empty, edit.Position) as ISyntaxNode;
				if (dn != null)
				{
					System.Drawing.Point sp = dn.Position;
					ISyntaxAttribute scopeEndPos = dn.FindAttribute(SyntaxConsts.DeclarationScope);
					System.Drawing.Point ep = scopeEndPos != null ? scopeEndPos.Position : dn.Range.EndPoint;
					edit.Selection.SetSelection(SelectionType.Stream, sp, ep);
					((ISyntaxParser)edit.Source.Lexer).FindReferences(dn, references);
					edit.Invalidate();
					edit = GetActiveSyntaxEdit();
					if (edit != null)
					{
						edit.Selection.SetSelection(SelectionType.Stream, sp, ep);
						edit.Invalidate();
					}
				}
				else
					ClearReferences();
			}
		}

		/// <summary>
		/// Unregisters the bookmarks of the closing editor before removing the tab, then refreshes
		/// menus and panels for whichever tab becomes current.
		/// </summary>
		private void RemovePage()
		{
			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null)
			{
				VelneNo.Editor.Wpf.BookMarkManager.Unregister(edit.Source);
				editors.Remove(this.tcEditors.SelectedItem);
			}
			this.tcEditors.Items.Remove(this.tcEditors.SelectedItem);
			UpdateControls(false);
			UpdateCodeWindows();
		}

		private void CodeCompletionBox_SelectionChanged(object sender, EventArgs e)
		{
			((ListBox)sender).SelectedItem.ToString();
		}

	#region Events implementation
		private void miAbout_Click(object sender, RoutedEventArgs e)
		{
			if (companyInfo == null)
				companyInfo = new CompanyInfo();
			companyInfo.ShowDialog();
		}

		/// <summary>
		/// ShowDialog returns a nullable bool; .Value is true only when the user confirmed.
		/// </summary>
		private void miOpen_Click(object sender, RoutedEventArgs e)
		{
			if (openFileDialog.ShowDialog(Window.GetWindow(this)).Value)
				OpenFile(openFileDialog.FileName);
		}

		/// <summary>
		/// Files without a name fall through to Save As.
		/// </summary>
		private void miSave_Click(object sender, RoutedEventArgs e)
		{
			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null)
			{
				if (edit.Source.FileName != string.Empty)
					edit.Source.SaveFile(edit.Source.FileName);
				else
					miSaveAs_Click(sender, e);
			}
		}

		/// <summary>
		/// FilterIndex is 1-based, so the last index, "All files", is the default and a known
		/// extension selects row index + 1; ".cs" gives 1. If saving changes the extension to a
		/// known one, the editor gets a new generic lexer with that language's scheme.
		/// </summary>
		private void miSaveAs_Click(object sender, RoutedEventArgs e)
		{
			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null)
			{
				saveFileDialog.FilterIndex = this.LangItems.Length;
				string oldFileExt = string.Empty;
				if (edit.Source.FileName != null)
				{
					saveFileDialog.FileName = edit.Source.FileName;
					oldFileExt = ExtractFileExt(edit.Source.FileName);
					int index = this.FindLangByExt(oldFileExt);
					if (index >=0)
						saveFileDialog.FilterIndex = index + 1;
				}

				if (saveFileDialog.ShowDialog(Window.GetWindow(this)).Value)
				{
					string fName = saveFileDialog.FileName;
					edit.Source.SaveFile(fName);
					edit.Source.FileName = fName;
					this.UpdatePage(this.tcEditors.SelectedItem as System.Windows.Controls.TabItem, fName);
					
					string newFileExt = ExtractFileExt(edit.Source.FileName);
					if (string.Compare(newFileExt, oldFileExt, true) != 0)
					{
						int index = FindLangByExt(newFileExt);
						if (index >= 0)
						{
							VelneNo.Syntax.Lexer.Lexer lexer = new VelneNo.Syntax.Lexer.Lexer();
							if (this.LangItems[index].SchemeName != string.Empty)
								lexer.Scheme.LoadFile(LangItems[index].SchemeName);
							edit.Source.Lexer = lexer;
						}
					}
				}
			}
		}

		private void miPrintPreview_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miPrint_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miPageSetup_Click(object sender, RoutedEventArgs e)
		{
		}

		private void miCodeExplorer_Click(object sender, RoutedEventArgs e)
		{
			this.OpenExplorer();
		}

		private void miExit_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void miUndo_Click(object sender, RoutedEventArgs e)
		{
			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null)
				if (edit.Source.CanUndo())
					edit.Source.Undo();
		}

		private void miRedo_Click(object sender, RoutedEventArgs e)
		{
			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null)
				if (edit.Source.CanRedo())
					edit.Source.Redo();
		}

		private void miCut_Click(object sender, RoutedEventArgs e)
		{
			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null)
				if (edit.Selection.CanCut())
					edit.Selection.Cut();
		}

		private void miCopy_Click(object sender, RoutedEventArgs e)
		{
			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null)
				if (edit.Selection.CanCopy())
					edit.Selection.Copy();
		}

		private void miPaste_Click(object sender, RoutedEventArgs e)
		{
			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null)
				if (edit.Selection.CanPaste())
					edit.Selection.Paste();
		}

		private void miSelectAll_Click(object sender, RoutedEventArgs e)
		{
			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null)
				edit.Selection.SelectAll();
		}

		private void miClosePage_Click(object sender, RoutedEventArgs e)
		{
			this.RemovePage();
		}

		private void miFind_Click(object sender, RoutedEventArgs e)
		{
			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null)
				edit.DisplaySearchDialog();
		}

		private void miReplace_Click(object sender, RoutedEventArgs e)
		{
			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null)
				edit.DisplayReplaceDialog();
		}

		private void miGoto_Click(object sender, RoutedEventArgs e)
		{
			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null)
				edit.DisplayGotoLineDialog();
		}

		/// <summary>
		/// The dialog edits a copy of the settings; they are copied back and pushed to every open
		/// editor only when the dialog is confirmed.
		/// </summary>
		private void miOptions_Click(object sender, RoutedEventArgs e)
		{
			DlgSyntaxSettings dlg = new DlgSyntaxSettings();
			dlg.SyntaxSettings.Assign(globalSettings);

			if (dlg.ShowDialog().Value)
			{
				this.globalSettings.Assign(dlg.SyntaxSettings);
				this.UpdateEdits();
			}
		}

		private void cmiGotoDeclaration_Click(object sender, EventArgs e)
		{
			UpdateGotoDeclaration(true);
		}

		private void cmiFindReferences_Click(object sender, EventArgs e)
		{
			FindReferences();			
		}
	#endregion

		/// <summary>
		/// Creates the settings folder under the user's application data folder when missing, so
		/// the returned path can be written to directly.
		/// </summary>
		private string GetApplicationGlobalSettingsFilePath()
		{
			string dataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
			string settingsFolder = System.IO.Path.Combine(dataFolder,
				"VelneNo.Editor.Demo.SyntaxEditor");

			if (!Directory.Exists(settingsFolder))
				Directory.CreateDirectory(settingsFolder);

			return System.IO.Path.Combine(settingsFolder, "GlobalSettings.xml");
		}

		/// <summary>
		/// Recursively adds the full path of every file under path, files of a folder before those
		/// of its subfolders.
		/// </summary>
		private void IterateFiles(string path, IList<string> files)
		{
			DirectoryInfo dirInfo = new DirectoryInfo(path);
			foreach (FileInfo file in dirInfo.GetFiles())
				files.Add(file.FullName);
			foreach (DirectoryInfo subDir in dirInfo.GetDirectories())
				IterateFiles(subDir.FullName, files);
		}

		/// <summary>
		/// For a shared search, collects the file names of open tabs that have one; for search in
		/// files, collects every file under a fixed folder. The active editor is used as the search
		/// target when none was set.
		/// </summary>
		private void SharedSearch_InitSearch(object sender, InitSearchEventArgs e)
		{
			if ((e.Options & SearchOptions.Shared) != 0)
			{
				if (tcEditors.Items.Count > 0)
				{
					foreach (System.Windows.Controls.TabItem page in tcEditors.Items)
					{
						string fn = GetFileName(page);
						if (fn != string.Empty)
							e.SearchList.Add(fn);
					}
				}
			}
			else if ((e.Options & SearchOptions.SearchInFiles) != 0)
				IterateFiles("C:\\Program Files (x86)\\Sample Vendor\\Editor.NET010\\text\\", e.SearchList);

			if (e.Search == null)
				e.Search = GetActiveSyntaxEdit();
		}

		/// <summary>
		/// Returns the editor's file name, or empty when the tab has no editor or source.
		/// </summary>
		string GetFileName(System.Windows.Controls.TabItem page)
		{
			TextEditor edit = (TextEditor)editors[page];
			if (edit != null && edit.Source != null)
				return edit.Source.FileName;
			else
				return string.Empty;
		}

		/// <summary>
		/// Maps a file name to an open editor by case-insensitive comparison; the loop does not
		/// stop at a match, so the last matching tab wins.
		/// </summary>
		private void SharedSearch_GetSearch(object sender, GetSearchEventArgs e)
		{
			if (tcEditors.Items.Count > 0)
			{
				foreach (System.Windows.Controls.TabItem page in tcEditors.Items)
				{
					string fn = GetFileName(page);
					if (string.Compare(e.FileName, fn, true) == 0)
						e.Search = (TextEditor)editors[page];
				}
			}
		}

		private void InitSearch()
		{
			SearchManager sm = SearchManager.SharedSearch;
			sm.InitSearch += new InitSearchEvent(SharedSearch_InitSearch);
			sm.GetSearch += new GetSearchEvent(SharedSearch_GetSearch);
			sm.TextFound += new TextFoundEvent(SharedSearch_TextFound);
		}

		/// <summary>
		/// Activates and focuses the tab already showing fileName; otherwise opens the file in a
		/// new tab.
		/// </summary>
		private void TryOpenFile(string fileName)
		{
			bool found = false;
			foreach (System.Windows.Controls.TabItem page in editors.Keys)
			{
				string fn = GetFileName(page);
				if (string.Compare(fileName, fn, true) == 0)
				{
					tcEditors.SelectedItem = page;
					TextEditor edit = (TextEditor)editors[page];
					if (edit != null && !edit.IsFocused)
						edit.Focus();
					found = true;
					break;
				}
			}

			if (!found)
				this.OpenFile(fileName);
		}

		/// <summary>
		/// Makes sure the file with the hit is open and active, then, if no editor has handled the
		/// hit yet, shows it in the active editor and records that editor as the handler.
		/// </summary>
		private void SharedSearch_TextFound(object sender, TextFoundEventArgs e)
		{
			TryOpenFile(e.FileName);
			if (e.Search == null)
			{
				TextEditor edit = GetActiveSyntaxEdit();
				if (edit != null)
				{
					edit.OnTextFound(e.Text, e.Options, e.Expression, e.Match, e.Position, 
										e.Len, false, e.MultiLine);
					e.Search = edit;
				}
			}
		}

		/// <summary>
		/// Startup order matters: settings and references are created before any editor exists, the
		/// scheme and sample folders are found, then menus, dialog filters and the C# sample are
		/// set up, and shared search is wired last.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			sslPosition.Width = 120;
			references = new SyntaxNodes();

			globalSettings = new SyntaxSettings();
			// Starts from a default editor's settings, then turns outlining on and removes
			// MarkInnerCode; the saved settings file loaded below replaces these when present.
			globalSettings.LoadFromEdit(new TextEditor());
			globalSettings.AllowOutlining = true;
			globalSettings.OutlineOptions &= ~OutlineOptions.MarkInnerCode;
			explorer.ExplorerTree = this.tvSyntax;

			// Climbs parent folders cumulatively, up to five levels above the base folder, until a
			// Schemes folder is found, then tries two fixed fallbacks ending at the base folder
			// itself.
			if (!(new DirectoryInfo(dir + "Schemes")).Exists)
				dir += "..\\";
			if (!(new DirectoryInfo(dir + "Schemes")).Exists)
				dir += "..\\";
			if (!(new DirectoryInfo(dir + "Schemes")).Exists)
				dir += "..\\..\\";
			if (!(new DirectoryInfo(dir + "Schemes")).Exists)
				dir += "..\\";

			if (!(new DirectoryInfo(dir + "Schemes")).Exists)
				dir = System.AppDomain.CurrentDomain.BaseDirectory + "\\..\\Demo\\Editor\\C#\\Syntax\\";
			if (!(new DirectoryInfo(dir + "Schemes")).Exists)
				dir = System.AppDomain.CurrentDomain.BaseDirectory + "\\";

			string fileName = this.GetApplicationGlobalSettingsFilePath();
			if (System.IO.File.Exists(fileName))
				this.globalSettings.LoadFile(fileName);

			DirectoryInfo dirInfo = new DirectoryInfo(dir + "Schemes");
			
			if (dirInfo.Exists)
			{
				FileInfo[] files = dirInfo.GetFiles();
				for (int i = 0; i < files.Length; i++) 
				{
					// Scheme files are matched to rows by name, so "c#.xml" fills the SchemeName
					// of the "c#" row; files that match no FileType are ignored.
					int index = this.FindLangByName(RemoveFileExt(files[i].Name));
					if (index >= 0)
						LangItems[index].SchemeName = files[i].FullName;
				}
			}

			dirInfo = new DirectoryInfo(dir + "Text");
			if (dirInfo.Exists) 
			{
				FileInfo[] files = dirInfo.GetFiles();
				for (int i = 0; i < files.Length; i++) 
				{
					int index = this.FindLangByName(RemoveFileExt(files[i].Name));
					if (index >= 0)
						LangItems[index].FileName = files[i].FullName;
				}
			}

			// Separators are only added once some language has been listed, so leading separator
			// rows produce nothing.
			bool addSeparator = false;
			ContextMenu contextMenu = (ContextMenu) this.Resources["mnuFiles"];
			MenuItem item = null, cmItem = null, sampleItem = null;
			foreach (LanguageInfo info in LangItems) 
			{
				if (info.FileType == "-") 
				{
					if (addSeparator) 
					{
						if (contextMenu != null)
							contextMenu.Items.Add(new Separator());
						miNew.Items.Add(new Separator());
						miSamples.Items.Add(new Separator());
					}
				} 
				else 
				{
					// A language gets New, context-menu and Samples entries only when both a
					// sample file and a scheme file were found for it.
					if (info.FileName != string.Empty && info.SchemeName != string.Empty ) 
					{
						addSeparator = true;
						item = new MenuItem();
						item.Header = info.Description;
						item.Click += new RoutedEventHandler(NewClick);
						cmItem = new MenuItem();
						cmItem.Header = info.Description;
						cmItem.Click += new RoutedEventHandler(NewClick);
						sampleItem = new MenuItem();
						sampleItem.Header = info.Description;
						sampleItem.Click += new RoutedEventHandler(SampleClick);

						miNew.Items.Add(item);
						if (contextMenu != null)
							contextMenu.Items.Add(cmItem);
						miSamples.Items.Add(sampleItem);
					}
				}
			}

			item = new MenuItem();
			item.Header = sBlank;
			item.Click += new RoutedEventHandler(NewClick);
			cmItem = new MenuItem();
			cmItem.Header = sBlank;
			cmItem.Click += new RoutedEventHandler(NewClick);
			miNew.Items.Add(new Separator());
			miNew.Items.Add(item);
			if (contextMenu != null)
			{
				contextMenu.Items.Add(new Separator());
				contextMenu.Items.Add(cmItem);
			}

			// Builds one filter pair per row in table order, so FilterIndex values line up with
			// LangItems indexes plus one.
			string filter = string.Empty;
			for (int i = 0; i < LangItems.Length; i++)
				filter += String.Format("{0} files ({1})|{1}" + (i == LangItems.Length - 1 ? string.Empty : "|"), LangItems[i].FileType, LangItems[i].FileExt);

			openFileDialog.Filter = filter;
			saveFileDialog.Filter = filter;

			this.UpdateToolBar();
			miSamples.Visibility = miSamples.Items.Count > 0 ? Visibility.Visible : Visibility.Hidden;

			// Opens the C# sample when it was found, which also makes it the active tab for the
			// formatting below.
			this.NewSampleFile("C#");

			TextEditor edit = GetActiveSyntaxEdit();
			if (edit != null)
			{
				edit.Source.FormatText();
				edit.CodeCompletionBox.SelectionChanged += new EventHandler(CodeCompletionBox_SelectionChanged);
			}
			this.InitSearch();
		}

		/// <summary>
		/// Switching tabs refreshes menus and panels for the new editor and empties the event log.
		/// </summary>
		private void tcEditors_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			UpdateControls(false);
			UpdateCodeWindows();
			this.UpdateEvents(true, string.Empty);
		}

		/// <summary>
		/// Go to Declaration and Find References are enabled only when a declaration is found at
		/// the caret at the moment the menu opens.
		/// </summary>
		private void ContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			ContextMenu menu = (ContextMenu)this.Resources["cmMain"];
			if (menu != null)
			{
				bool b = UpdateGotoDeclaration(false);
				for (int i = 0; i < menu.Items.Count; i++)
				{
					if (menu.Items[i] is MenuItem)
					{
						MenuItem item = (MenuItem)menu.Items[i];
						switch (item.Name)
						{
							case "cmiGotoDeclaration":
							case "cmiFindReferences":
								item.IsEnabled = b; break;
						}
					}
				}
			}
			this.UpdateEvents(false, "Context menu is opened");
		}

		/// <summary>
		/// Passes focus from a tab header on to its editor.
		/// </summary>
		private void DoGotFocus(object sender, RoutedEventArgs e)
		{
			if (sender is System.Windows.Controls.TabItem)
			{
				TextEditor edit = (TextEditor)editors[sender];
				if (edit != null && !edit.IsFocused)
					edit.Focus();
			}
		}

		/// <summary>
		/// Ignored while updateCount is above zero, so only user choices move the caret to the
		/// chosen node.
		/// </summary>
		private void cbMethods_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (updateCount > 0)
				return;
			if (sender is ComboBox)
			{
				object o = ((ComboBox)sender).SelectedItem;
				if (o != null && o is ComboBoxItemData)
				{
					ISyntaxNode node = ((ComboBoxItemData)o).Tag as ISyntaxNode;
					TextEditor edit = GetActiveSyntaxEdit();
					if (edit != null && node != null)
					{
						edit.MoveTo(node.Position);
						edit.Focus();
					}
				}
			}
		}

		/// <summary>
		/// Writes the current global settings to the application data file so the next start loads
		/// them.
		/// </summary>
		private void Window_Closed(object sender, EventArgs e)
		{
			this.globalSettings.SaveFile(GetApplicationGlobalSettingsFilePath());
		}
	}
}
