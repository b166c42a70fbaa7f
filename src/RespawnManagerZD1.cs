using UnityEngine;

public class RespawnManagerZD1 : RespawnManagerMain {
	public RespawnManagerZD1(){}
	public override void Init() {
		base.Init();
	}
	/// <summary>
	/// No distance check yet
	/// </summary>
	/// <param name="position">Player position</param>
	/// <param name="position2">Point position</param>
	/// <returns>Always true</returns>
	protected override bool DistanceCheck(Vector3 position, Vector3 position2) {
		// Spawning does not depend on distance here, so spawns can happen close to the player.
		return true;
	}
}
