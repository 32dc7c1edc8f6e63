// Runs the replacement of the Fanfou API alone:
//   dotnet run --project stubs/FanfouApi -- --urls http://127.0.0.1:5080 --user alice:secret --user bob:secret
using Microsoft.Extensions.Hosting;

FanfouApi.FanfouServer.Start(args).WaitForShutdown();
