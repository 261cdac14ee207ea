/// <summary>
/// What bullets damage; dmg is a positive amount.
/// </summary>
public interface DamageReceiverInterface {
	void receiveDamage(int dmg);
}
