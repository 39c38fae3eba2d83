namespace CefSharp.Wpf.Example.MessageInfrastructure
{
  using System.Collections.Generic;
  using CefSharp.Wpf.Example.Enums;
  using CefSharp.Wpf.Example.Models;

  //Сообщение с текствовой информацией о заполнении списка сайтов в проекте.
  public class MessageSiteAtProject
  {
    /// <summary>
    /// Initialised empty, so receivers can enumerate it without a null check. The single-site
    /// fields may still be unset.
    /// </summary>
    public List<SiteAtProject> SitesAtProjectMsg { get; set; } = new List<SiteAtProject>();
    public SiteAtProject SiteAtProjectMsg { get; set; }
    public ProjectSiteStatusId ProjectSiteStatusIdMsg { get; set; }
    public bool SiteIsBroken { get; set; }
  }
}
