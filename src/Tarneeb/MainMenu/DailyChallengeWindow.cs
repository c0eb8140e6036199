/*
 * A window whose Start and Update methods are empty, so it adds no behaviour.
 */
using UnityEngine;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Server;

namespace Tarneeb.MainMenu
{
    public class DailyChallengeWindow : Window
    {
        private void Start()
        {
        }

        private void Update()
        {
        }

    }
}
