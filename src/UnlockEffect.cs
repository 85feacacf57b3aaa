/*
 * An item effect that carries an unlock amount, set through its Create factory.
 */
using UnityEngine;

public class UnlockEffect : ItemEffect
{

    public int UnlockAmount;

    public static UnlockEffect Create(int unlockAmount)
    {

        // CreateInstance is required because ScriptableObject instances cannot be made with new.
        UnlockEffect me = CreateInstance<UnlockEffect>();

        me.UnlockAmount = unlockAmount;


        return me;
    }
}
