/*
 * Contract for a prize that can be given, checked, shown in UI, animated and copied.
 */
using UnityEngine;

public interface IPrize
{
    PrizeRarity PrizeRarity { get; }

    IPrize GivePlayerPrize();
    void DoMessageActions();
    void AddToUi(GameObject uiObject);
    bool HasAlreadyGotPrize();
    float StartWheelIconAnimation();
    IPrize Copy();
}
