/*
 * Actions an updater can take on a change: none, apply, undo.
 */
namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters;

public enum UpdateAction
{
    None,
    Apply,
    Undo,
}
