// Stand-in for the app's server: `dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080`.
AlterexServer.ServerApp.Build(args).Run();
