/*
 * Prism event carrying whether dynamic section box mode is on; DynamicSectionBoxController reads a
 * null payload as off.
 */
using Prism.Events;

namespace FenteTia.CutOpening.UI.Events
{
  public class DynamicSectionBoxActivatedEvent : PubSubEvent<DynamicSectionBoxActivatedArgs>
  {
  }

  public class DynamicSectionBoxActivatedArgs
  {
    public bool Activated { get; set; }

    public DynamicSectionBoxActivatedArgs(bool activated)
    {
      Activated = activated;
    }
  }
}
