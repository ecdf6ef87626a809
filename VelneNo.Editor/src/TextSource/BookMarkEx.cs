/*
 * Adds a name, description and URL to a bookmark whose position handling comes from BookMark. Each
 * setter stores a new value only when it differs from the current one, then calls a matching
 * virtual hook that subclasses can override. Assign copies the base state first and then the three
 * strings, using the setters so the hooks fire.
 */
using System;

using System.ComponentModel;

namespace VelneNo.Editor.TextSource
{
  /// <summary>
  /// Extended bookmark interface.
  /// </summary>
  public interface IBookMarkEx : IBookMark
  {
    string Name { get; set; }
    string Description { get; set; }
    string Url { get; set; }
  }

  /// <summary>
  /// Extended bookmark object.
  /// Includes <see cref="Name"/>, <see cref="Description"/> and <see cref="Url"/> properties.
  /// </summary>
  public class BookMarkEx : BookMark, IBookMarkEx
  {
    #region Fields

    private string name = String.Empty;
    private string description = String.Empty;
    private string url = String.Empty;

    #endregion Fields
    //---------------------------------------------------------------//
    #region .ctor

    public BookMarkEx(
        int line, int pos, int index,
        string name, string description, string url)
        : base(line, pos, index)
    {
      // Fields are set directly, so no change hook runs during construction, and null arguments
      // are stored as given.
      this.name = name;
      this.description = description;
      this.url = url;
    }

    public BookMarkEx()
        : this(0, 0, 0,
        String.Empty, String.Empty, String.Empty)
    {
    }

    #endregion .ctor
    //---------------------------------------------------------------//
    #region Methods

    public override void Assign(IBookMark source)
    {
      base.Assign(source);

      // A source that is only an IBookMark leaves the name, description and URL unchanged.
      if (source is IBookMarkEx)
      {
        IBookMarkEx src = (IBookMarkEx)source;

        // Each setter fires its hook only for values that actually differ from this instance's.
        this.Name = src.Name;
        this.Description = src.Description;
        this.Url = src.Url;
      }
    }

    /// <summary>
    /// Runs after the new name is stored, so overrides read the updated value.
    /// </summary>
    protected virtual void OnNameChanged()
    {
    }

    protected virtual void OnDescriptionChanged()
    {
    }

    protected virtual void OnUrlChanged()
    {
    }

    #endregion Methods
    //---------------------------------------------------------------//
    #region Properties

    [Description("Gets or sets name of the bookmark.")]
    public virtual string Name
    {
      get { return name; }
      set
      {
        // String inequality compares text, so assigning equal text does nothing, but replacing
        // empty with null counts as a change.
        if (name != value)
        {
          name = value;
          OnNameChanged();
        }
      }
    }

    [Description("Gets or sets bookmark description.")]
    public virtual string Description
    {
      get { return description; }
      set
      {
        if (description != value)
        {
          description = value;
          OnDescriptionChanged();
        }
      }
    }

    [Description("Gets or sets bookmark url.")]
    public virtual string Url
    {
      get { return url; }
      set
      {
        if (url != value)
        {
          url = value;
          OnUrlChanged();
        }
      }
    }

    #endregion Properties
  }
}
