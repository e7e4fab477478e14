// Stand-in for the program's API server, which is not in this repository: an in-memory minimal API
// with the routes the client's services call, started from seed.json, that also serves the client.
SyneRel.Server.StubServer.Build(args).Run();
