/*
 * On start, shows the tick for each of the make-cake page's five STEP flags that is set;
 * m_StepDone needs at least five entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckListPopup : BasePopUp
{
    public List<GameObject> m_StepDone;

    protected override void OnStart()
    {
        base.OnStart();
        MakeCakePageManager page = MakeCakePageManager.Instance;
        bool[] steps = { page.STEP_1, page.STEP_2, page.STEP_3, page.STEP_4, page.STEP_5 };
        for (int i = 0; i < steps.Length; i++)
        {
            m_StepDone[i].SetActive(steps[i]);
        }
    }
}
