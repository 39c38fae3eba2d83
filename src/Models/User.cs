/*
 * User record with an id, a hash and settings; the constructor sets Settings to an empty HashSet,
 * so a new user's collection is not null.
 */
namespace CefSharp.Wpf.Example.Models
{
  using System.Collections.Generic;

  public class User
  {
    #region Constructors and Destructors

    public User()
    {
      this.Settings = new HashSet<Setting>();
    }

    #endregion

    #region Public Properties

    public long UserId { get; set; }

    public string UserHash { get; set; }

    public virtual ICollection<Setting> Settings { get; set; }

    #endregion
  }
}
