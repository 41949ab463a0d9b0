using UnityEngine;

/// <summary>
/// абилка отвечает за спавн детенышей, охраны
/// </summary>
public class SpawnAllies : StatAbility {

    public override void AbilityStart()
    {
        base.AbilityStart();
        // Starts empty so the ally panel fills from zero through regeneration.
        Value = 0;  //выключенная панель в старте абилки
    }

    public override void Act()
    {
        base.Act();
        Value += regeneration * refreshTime; //регенирация панели
    }


}
