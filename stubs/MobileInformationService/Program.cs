// Stand-in for the company's Mobile Information Service, which can't be had here: serves the
// orders in orders.xml on VALLADOR_SERVICE_URL until the process is stopped.
using System;
using System.IO;
using System.Threading;
using MobileInformationService;

string url = Environment.GetEnvironmentVariable("VALLADOR_SERVICE_URL") ?? "http://localhost:8080/Mobile_Information_Service.asmx";
Service service = new Service(url, Path.Combine(AppContext.BaseDirectory, "orders.xml"), Environment.GetEnvironmentVariable("VALLADOR_OUTBOX") ?? "outbox");
service.Start();
Console.WriteLine("Mobile Information Service listening on " + url);
Thread.Sleep(Timeout.Infinite);
