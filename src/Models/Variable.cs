/*
 * Record pairing a Symbol with a string Value, plus create, modify and delete stamps, each a
 * nullable time and user id, and an IsActive flag.
 */
using System;

namespace CefSharp.Wpf.Example.Models
{
  public class Variable
  {
    public long VariableId { get; set; }

    public string Symbol { get; set; }

    public string Value { get; set; }

    public DateTime? CreateDate { get; set; }

    public long? CreateUserId { get; set; }

    public DateTime? ModifyDate { get; set; }

    public long? ModifyUserId { get; set; }

    public DateTime? DeleteDate { get; set; }

    public long? DeleteUserId { get; set; }

    public bool IsActive { get; set; }
  }
}
