/// <summary>
/// Lets an object receive an amount of damage together with its type.
/// </summary>
public interface ITakeDamage
{
    void TakeDamage(float damage, DAMAGE_TYPE_ENUM damageType);
}
