using System;

namespace VelneNo.Editor.TextSource
{
  /// <summary>
  /// Bookmark interface: a marked place in the text.
  /// </summary>
  public interface IBookMark
  {
    int Line { get; set; }
    int Pos { get; set; }
    int Index { get; set; }
    void Assign(IBookMark source);
  }

  /// <summary>
  /// Bookmark object: the line and position it marks, and its index.
  /// </summary>
  public class BookMark : IBookMark
  {
    private int line;
    private int pos;
    private int index;

    public BookMark(int line, int pos, int index)
    {
      this.line = line;
      this.pos = pos;
      this.index = index;
    }

    public virtual void Assign(IBookMark source)
    {
      this.Line = source.Line;
      this.Pos = source.Pos;
      this.Index = source.Index;
    }

    public virtual int Line
    {
      get { return line; }
      set { line = value; }
    }

    public virtual int Pos
    {
      get { return pos; }
      set { pos = value; }
    }

    public virtual int Index
    {
      get { return index; }
      set { index = value; }
    }
  }
}
