/// <summary>
/// What a weapon's bullets are given: their damage and how long they fly.
/// </summary>
[System.Serializable]
public class BulletStats {
	public int damage = 10;
	public float lifeTime = 3f;
}
