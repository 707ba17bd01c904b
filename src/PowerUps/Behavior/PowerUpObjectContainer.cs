namespace PowerUps.Behavior {
    /// <summary>
    /// Container whose power-up is a component on its own object.
    /// </summary>
    public class PowerUpObjectContainer : BasePowerUpObjectContainer {
        public override IPowerUp GetPowerUp() {
            return GetComponent<IPowerUp>();
        }
    }
}
