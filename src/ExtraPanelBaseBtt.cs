/*
 * Abstract mode button contract: click action, remaining and per-refresh counts, next refresh
 * time; requires an ExtraPanelShowBtt.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ExtraPanelShowBtt))]
public abstract class ExtraPanelBaseBtt : MonoBehaviour
{
    public abstract void OnClick();
    public abstract int NowCount { get; }
    public abstract int TotalCount { get; }
    public abstract float NextRefreshTime { get; }
    
    public abstract void CheckRefreshTime();
}
