/*
 * Defines the scene-level weather service, which exposes its config and sets the weather from a
 * definition asset.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.DateTime.Logic
{
  public interface IWeatherSceneManager : ILogicManager<ISceneContainer>
  {
    public WeatherSceneConfigSO Config { get; }
    public void SetWeather(WeatherDefinitionSO p_definition);
  }
}
