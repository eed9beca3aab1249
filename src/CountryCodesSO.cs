/*
 * Unity asset that keeps country codes and names as two lists matched by position, and translates
 * one into the other.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CountryCodes", menuName = "CardTemplate/CountryCodes", order = 20)]
public class CountryCodesSO : ScriptableObject
{
    /// <summary>
    /// Must keep the same length and order as countryName, because entry i of each list describes
    /// the same country.
    /// </summary>
    public List<string> countryCode;
    public List<string> countryName;

    public string GetCountryFromCode(string code)
    {
        if (countryCode.Contains(code))
        {
            // IndexOf takes the first match, so a duplicate code always gives the name of its
            // earliest entry.
            int id = countryCode.IndexOf(code);
            return countryName[id];
        }
        else
            return "Unknown";
    }

    public int GetIndexOfCountry(string country)
    {
        if (countryName.Contains(country))
        {
            int id = countryName.IndexOf(country);
            return id;
        }
        else
            return -1;
    }

    public string GetCodeFromCountry(string country)
    {
        if (countryName.Contains(country))
        {
            int id = countryName.IndexOf(country);
            return countryCode[id];
        }
        else
            return "Unknown";
    }
}
