namespace caltaVan.Core.Utils;

/// <summary>Steps a number to the next or previous multiple of a step (price and quantity up/down).</summary>
public interface INumberRoundingProvider<T>
{
    /// <summary>The next multiple of <paramref name="step"/> above <paramref name="value"/>.</summary>
    T CalculateNext(T value, T step);

    /// <summary>The previous multiple of <paramref name="step"/> below <paramref name="value"/>.</summary>
    T CalculatePrev(T value, T step);
}
