namespace CefSharp.Wpf.Example.MessageInfrastructure
{
  using System;
  using System.Collections.Generic;
  using CefSharp.Wpf.Example.Models;

  /// <summary>
  /// Сообщение, содержащее элементы с относительными формами и их значениями.
  /// </summary>
  public class MessageFormFill
  {
    //Key = Элемент формы, Value =относительная форма (Item1) и значение элемента (Item2).
    public Dictionary<FormFieldGroup, Tuple<ITextSeletableItem, string>> InputsToFill { get; set;}
  }
}
