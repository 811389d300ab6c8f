/// <summary>
/// Something that burns: fire damage first wears down its fire resistance. Fire finds it with
/// GetComponent and spreads onto it once the resistance is zero.
/// </summary>
public interface IFire
{
    float MaxFireResistance { get; }

    float FireResistance { get; set; }

    void DealFireDamage(float damage);

    /// <summary>
    /// Sets the resistance back to MaxFireResistance.
    /// </summary>
    void RenewFireResistance();
}
