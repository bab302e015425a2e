using UnityEngine;

/// <summary>
/// A brick's settings and look. Hits are BrickHit's (child holding the collider); motion is
/// BrickMove's and BrickRotate's, which Spawn fills from these settings.
/// </summary>
public class Brick : MonoBehaviour {

	public int color;
	public int hp;
	public int brickSizeType;
	public int MoveDir;
	public float MoveSpeed;
	public int RotateDir;
	public float RotateSpeed;
	// Set by the tool's trace once a path has bounced off this brick.
	public bool isray;
	// Index of this brick's shadow in GameInstanse.shadowList, set by Spawn.
	public int shadowNum;

	public UISprite sprite;
	public UILabel hpLabel;
	// Break effect, copied where the brick was.
	public GameObject particle;

	// Width by size type: small, middle, large.
	float[] sizes = {1f, 1.5f, 2f};

	public int HP
	{
		get { return hp; }
		set { SetHp(value); }
	}

	public void SetHp(int value)
	{
		hp = value;
		hpLabel.text = hp > 0 ? hp.ToString() : string.Empty;
	}

	public void SetAngle(float value)
	{
		transform.rotation = Quaternion.Euler(new Vector3(0, 0, value));
	}

	public void ColorChange()
	{
		sprite.spriteName = "brick" + color;
	}

	public void SizeChange()
	{
		transform.localScale = new Vector3(sizes[brickSizeType], 1, 1);
	}

	/// <summary>
	/// Plays the break effect; GameManager stops the listed effects on a clear.
	/// </summary>
	public void particleinit()
	{
		GameObject obj = (GameObject)Instantiate(particle, transform.position, Quaternion.identity);
		ParticleSystem ps = obj.GetComponent<ParticleSystem>();
		ps.Play();
		GameInstanse.Instance.brickdestory.Add(ps);
		Destroy(obj, 1.0f);
	}

	public int getShadowNum()
	{
		return shadowNum;
	}
}
