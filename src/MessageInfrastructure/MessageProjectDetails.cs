namespace CefSharp.Wpf.Example.MessageInfrastructure
{
  using CefSharp.Wpf.Example.Models;

  //Сообщение с данными группы проектов и номером проекта.
  public class MessageProjectDetails
  {
    /// <summary>
    /// Both values are set independently by the sender. Either may be null.
    /// </summary>
    public ProjectGroup ProjectGroup { get; set; }
    public Project Project { get; set; }
  }
}
