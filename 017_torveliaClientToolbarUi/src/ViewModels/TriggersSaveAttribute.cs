/*
 * Marker attribute for properties. It carries no data, so only its presence counts.
 */
using System;

namespace torvelia.Client.ToolbarUi.ViewModels {
  [AttributeUsage(AttributeTargets.Property)]
  public class TriggersSaveAttribute : Attribute {
  }
}
