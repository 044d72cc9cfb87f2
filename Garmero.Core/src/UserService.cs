/*
 * Fetches the user's modules from the API and stores them in the user settings.
 */
using System;
using Garmero.Core.Actions;
using Garmero.Core.Models;
using System.Threading.Tasks;

namespace Garmero.Core;

public static class UserService
{
    public static async Task<bool> FetchAndSaveModules()
    {
        var modulesResponse = await ApiUserActions.GetModules();

        if (modulesResponse.GetResponse(out ModuleModel module))
        {
            // Format runs before storing, so saved modules are always the formatted ones. On
            // failure it returns false and leaves the previously stored modules as they were.
            module.Format();
            UserSharedSettings.Modules = module.Modules;
            return true;
        }

        return false;
    }
}
