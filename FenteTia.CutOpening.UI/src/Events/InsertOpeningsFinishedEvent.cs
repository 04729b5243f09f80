/*
 * Internal Prism event handing subscribers a List of interference results.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Events
{
  internal class InsertOpeningsFinishedEvent : PubSubEvent<List<IInterferenceResult>>
  {
  }
}
