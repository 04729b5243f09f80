/*
 * Internal Prism event whose payload is a List of interference results.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Events
{
  internal class InterferenceRunFinishedEvent : PubSubEvent<List<IInterferenceResult>>
  {
  }
}
