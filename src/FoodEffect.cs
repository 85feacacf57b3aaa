/*
 * A ScriptableObject item effect holding a deplete-rate reduction and an energy boost. It is built
 * through Create, which uses CreateInstance because ScriptableObjects are not made with new.
 */
using UnityEngine;

public class FoodEffect : ItemEffect
{
    public int DepleteRateReduction;
    public int EnergyBoost;


    public static FoodEffect Create(int depleteRateReduction, int energyBoost)
    {
        FoodEffect foodEffect = ScriptableObject.CreateInstance<FoodEffect>();
        foodEffect.DepleteRateReduction = depleteRateReduction;
        foodEffect.EnergyBoost = energyBoost;
        return foodEffect;
    }
}
