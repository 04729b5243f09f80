/*
 * Makes the section box follow the user's selection while the dynamic section box mode is on. The
 * constructor builds a DynamicSectionBoxManager for the document container and subscribes to four
 * Prism events. Grid and tree selections call SetSectionBoxForElements, activation sets
 * _dynamicSectionBoxIsActive, and closing the main view forces a reset. Every manager call is
 * passed to the executor as an action rather than run inside the handler.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.Services.DynamicSectionBox;
using FenteTia.BimTreeCore.UI.Events;
using FenteTia.BimTreeCore.UI.Model;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.UI.Events;
using FenteTia.ElementExtentions;
using Prism.Events;

namespace FenteTia.CutOpening.UI.Controllers
{
  internal class DynamicSectionBoxController
  {

    readonly DynamicSectionBoxManager _sectionBoxManager;
    readonly IExecutor<System.Action> _taskExecutor;
    bool _dynamicSectionBoxIsActive;


    public DynamicSectionBoxController(DocumentContainer docH, IEventAggregator eventAggregator, IExecutor<System.Action> taskExecutor)
    {
      _taskExecutor = taskExecutor;
      _sectionBoxManager = new DynamicSectionBoxManager(docH);
      SubscribeEvents(eventAggregator);
    }

    void SubscribeEvents(IEventAggregator eventAggregator)
    {
      eventAggregator.GetEvent<DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>()
        .Subscribe(DataGridSelectionChanged);
      eventAggregator.GetEvent<DynamicSectionBoxActivatedEvent>()
        .Subscribe(DynamicSectionBoxActivated);
      eventAggregator.GetEvent<InsertModifyOpeningsMainViewClosedEvent>()
        .Subscribe(WindowClosed);
      eventAggregator.GetEvent<TreeNodeSelectedEvent<List<IInterferenceResult>>>()
        .Subscribe(TreeNodeSelectionChanged);
    }

    private void TreeNodeSelectionChanged(List<IInterferenceResult> elementModels)
    {
      if (_dynamicSectionBoxIsActive)
      {
        // The generating elements are collected when the event fires, so the queued action works
        // on a fixed list.
        var elements = elementModels.SelectMany(x => x.GetGeneratingElements()).ToList();
        _taskExecutor.ExecuteWithExternalEvent(() =>
        {
          _sectionBoxManager.SetSectionBoxForElements(elements);
        });
      }
    }

    void DynamicSectionBoxActivated(DynamicSectionBoxActivatedArgs args)
    {
      // A null argument counts as deactivation.
      _dynamicSectionBoxIsActive = args?.Activated ?? false;
      // This reset is not forced, so it runs only on deactivation: Activated true leaves the box
      // until the next selection.
      ResetSectionBox();
    }

    void DataGridSelectionChanged(DataGridSelectionChangedArgs args)
    {
      if (_dynamicSectionBoxIsActive)
      {
        _taskExecutor.ExecuteWithExternalEvent(() =>
        {
          // Unlike the tree handler, this reads args.Elements inside the action, that is, when the
          // executor runs it.
          _sectionBoxManager.SetSectionBoxForElements(args.Elements.Select(x=>x.Value).ToList());
        });
      }
    }

    void WindowClosed()
    {
      // Forced, so the box is restored even while the mode is still active.
      ResetSectionBox(true);
    }

    void ResetSectionBox(bool forceReset = false)
    {
      if (!_dynamicSectionBoxIsActive | forceReset)
      {
        _taskExecutor.ExecuteWithExternalEvent(() =>
        {
          _sectionBoxManager.ResetSectionBox();
        });
      }
    }

  }
}
