/*
 * Builds the country picker by cloning a template flag item into a grid, one cell per entry in
 * FlagsId, and marks the player's current country. SelectCountryItem reports a chosen country back
 * through CountryWasSelected, which stores it in PlayerData.
 */
using System.Collections.Generic;
using Tarneeb.Data;
using Tarneeb.Enums;
using UnityEngine;

namespace Tarneeb.MainMenu
{
    public class SelectCountry : Window
    {
        [SerializeField]
        GameObject FlagItem;
        [SerializeField]
        GameObject Content;
        /// <summary>
        /// Rows step downward and columns rightward by 1.9 local units.
        /// </summary>
        const float SpaceY = -1.9f;
        const float SpaceX = 1.9f;
        int SpaceXCounter;
        int SpaceYCounter;
        Country CurentCountry;
        IList<Country> FlagsId = new List<Country>
    {
        Country.DZ,
        Country.BH,
        Country.KM,
        Country.DJ,
        Country.EG,
        Country.IQ,
        Country.JO,
        Country.KW,
        Country.LB,
        Country.LY,
        Country.MA,
        Country.MR,
        Country.OM,
        Country.PS,
        Country.QA,
        Country.SA,
        Country.SD,
        Country.SO,
        Country.SY,
        Country.TN,
        Country.AE,
        Country.YE,
        Country.AU,
        Country.AT,
        Country.BR,
        Country.CA,
        Country.DE,
        Country.DK,
        Country.ES,
        Country.IT,
        Country.GB,
        Country.UA,
        Country.US,
        Country.VN
    };

        void Start()
        {
            GetCurrentCountry();
            float StartPoInY = FlagItem.transform.localPosition.y;
            float StartPoInX = FlagItem.transform.localPosition.x;
            SpaceXCounter = 0;
            SpaceYCounter = 0;
            // The template is active while cloned so the copies start active, then hidden again.
            FlagItem.SetActive(true);
            for (int i = 0; i < FlagsId.Count; i++)
            {
                GameObject Flag = Instantiate(FlagItem);
                Flag.transform.parent = Content.transform;
                // Three flags per column: indices 0, 1, 2 fill column 0 rows 0 to 2, index 3
                // starts column 1 at row 0. The 34 entries fill columns 0 to 11, the last holding
                // only index 33.
                if (i % 3 == 0)
                {
                    if (i != 0)
                    {
                        SpaceXCounter++;
                        SpaceYCounter = 0;
                    }
                }
                else
                {
                    SpaceYCounter++;
                }
                Flag.transform.localPosition = new Vector3(StartPoInX + SpaceXCounter * SpaceX, StartPoInY + (SpaceYCounter * SpaceY), FlagItem.transform.localPosition.z);
                // CurentCountry is the player's country, read by GetCurrentCountry at the start.
                Flag.GetComponent<SelectCountryItem>().SetCountry(FlagsId[i], CurentCountry == FlagsId[i]);
            }
            FlagItem.SetActive(false);
        }

        void GetCurrentCountry()
        {
            CurentCountry = PlayerData.Instance.GetCountry();
        }

        public void CountryWasSelected(Country country)
        {
            PlayerData.Instance.SetCountry(country);
        }
    }
}
