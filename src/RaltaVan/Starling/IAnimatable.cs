namespace RaltaVan.Starling {
    /// <summary>
    /// An object that a Juggler advances.
    /// </summary>
    public interface IAnimatable {
        void AdvanceTime(float time);
    }
}
