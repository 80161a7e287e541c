/*
 * Lists the twelve months, numbered from 1, and pairs each with a season and an icon in
 * MonthConfig for editor setup.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
  public enum Month
  {
    Gormánuður = 1,
    Ýlir = 2,
    Mörsugur = 3,
    Þorri = 4,
    Góa = 5,
    Einmánuður = 6,
    Harpa = 7,
    Skerpla = 8,
    Sólmánuður = 9,
    Heyannir = 10,
    Tvímánuður = 11,
    Haustmánuður = 12,
  }

  [Serializable]
  public struct MonthConfig
  {
    public Season Season;
    [Space]
    public Month Type;
    public Sprite Icon;
  }
}
