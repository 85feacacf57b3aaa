using System;

public class AttackResultEventArgs : EventArgs
{
    public bool PlayerAttack;
    public int DamageAmount;
    public AttackSpecialEffect specialEffect;
    public int absorbed;
    public InactiveRoomMob mobReference;

    public AttackResultEventArgs(bool playerAttack, int damageAmount, AttackSpecialEffect specialEffect, int absorbed, InactiveRoomMob mobReference)
    {
        this.PlayerAttack = playerAttack;
        this.DamageAmount = damageAmount;
        this.specialEffect = specialEffect;
        this.absorbed = absorbed;
        this.mobReference = mobReference;
    }
}
