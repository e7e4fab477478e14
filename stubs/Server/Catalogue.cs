// Part of the stand-in for the program's API server: the routes of the service catalogue.
using SyneRel.Model.Dtos;

namespace SyneRel.Server
{
    public static partial class StubServer
    {
        private static void MapCatalogue(RouteGroupBuilder api, Store store)
        {
            IResult found<T>(T? value) => value is null ? Results.NotFound() : Results.Ok(value);

            var packages = api.MapGroup("/ServicePackage");
            ServicePackageDto savePackage(ServicePackageDto package, AddServicePackageRequestDto model)
            {
                package.Name = model.Name;
                package.Detail = model.Detail;
                package.Sequence = model.Sequence;
                package.ImagePath1 = Store.DataUri(model.Image1) ?? package.ImagePath1;
                package.ImagePath2 = Store.DataUri(model.Image2) ?? package.ImagePath2;
                return package;
            }
            packages.MapGet("", () => store.ServicePackages.OrderBy(x => x.Sequence));
            packages.MapGet("/{id:int}", (int id) => found(store.ServicePackages.FirstOrDefault(x => x.Id == id)));
            packages.MapPost("", (AddServicePackageRequestDto model) =>
            {
                var package = savePackage(new ServicePackageDto { Id = Store.NextId(store.ServicePackages.Select(x => x.Id)) }, model);
                store.ServicePackages.Add(package);
                return package;
            });
            packages.MapPut("", (EditServicePackageRequestDto model) =>
                store.ServicePackages.FirstOrDefault(x => x.Id == model.Id) is { } package ? Results.Ok(savePackage(package, model)) : Results.NotFound());

            var types = api.MapGroup("/PackageType");
            PackageTypeDto? typeById(int id) => store.PackageTypes.FirstOrDefault(x => x.Id == id);
            types.MapGet("/list/{servicePackageId:int}", (int servicePackageId) => store.PackageTypes.Where(x => x.ServicePackageId == servicePackageId));
            types.MapGet("/{id:int}", (int id) => found(typeById(id)));
            types.MapGet("/package-type/{id:int}", (int id) => found(typeById(id) is { } type
                ? new PackageTypeDto { Id = type.Id, Name = type.Name, ServicePackageId = type.ServicePackageId, Services = store.Services.Where(x => x.PackageTypeId == id).ToList() }
                : null));
            types.MapPost("", (AddPackageTypeRequestDto model) =>
            {
                var type = new PackageTypeDto { Id = Store.NextId(store.PackageTypes.Select(x => x.Id)), Name = model.Name, ServicePackageId = model.ServicePackageId };
                store.PackageTypes.Add(type);
                return type;
            });
            types.MapPut("", (EditPackageTypeRequestDto model) =>
            {
                var type = typeById(model.Id);
                if (type != null)
                {
                    type.Name = model.Name;
                    type.ServicePackageId = model.ServicePackageId;
                }
                return found(type);
            });

            var services = api.MapGroup("/Service");
            ServiceDto saveService(ServiceDto service, AddServiceRequestDto model)
            {
                service.Name = model.Name;
                service.Details = model.Details;
                service.ServicePackageId = model.ServicePackageId;
                service.PackageTypeId = model.PackageTypeId;
                return service;
            }
            services.MapPost("", (AddServiceRequestDto model) =>
            {
                var service = saveService(new ServiceDto { Id = Store.NextId(store.Services.Select(x => x.Id)) }, model);
                store.Services.Add(service);
                return service;
            });
            services.MapPut("", (AddServiceRequestDto model) => found(store.Services.FirstOrDefault(x => x.Id == model.Id) is { } service ? saveService(service, model) : null));
            services.MapGet("/{id:int}", (int id) => found(store.Services.FirstOrDefault(x => x.Id == id)));
            services.MapGet("/services-without-package/{servicePackageId:int}", (int servicePackageId) =>
                store.Services.Where(x => x.ServicePackageId == servicePackageId && x.PackageTypeId == null));
            services.MapGet("/list/{servicePackageId:int}/{packageTypeId:int}", (int servicePackageId, int packageTypeId) =>
                store.Services.Where(x => x.ServicePackageId == servicePackageId && x.PackageTypeId == packageTypeId));

            var items = api.MapGroup("/ServiceItem");
            ServiceItemDto saveItem(ServiceItemDto item, AddServiceItemRequestDto model)
            {
                item.Name = model.Name;
                item.ImagePath = Store.DataUri(model.Image) ?? item.ImagePath;
                item.IsPriceRange = model.IsPriceRange;
                item.Price = model.Price;
                item.PriceFrom = model.PriceFrom;
                item.PriceTo = model.PriceTo;
                item.PlusGST = model.PlusGST;
                item.WorkHours = model.WorkHours;
                return item;
            }
            items.MapPost("", (AddServiceItemRequestDto model) =>
            {
                var service = store.Services.FirstOrDefault(x => x.Id == model.ServiceId);
                if (service == null)
                {
                    return Results.NotFound();
                }
                var item = saveItem(new ServiceItemDto { Id = Store.NextId(store.ServiceItems.Select(x => x.Id)), ServiceId = service.Id }, model);
                service.ServiceItems.Add(item);
                return Results.Ok(item);
            });
            items.MapGet("/{id:int}", (int id) => found(store.ServiceItems.FirstOrDefault(x => x.Id == id)));
            items.MapPut("", (EditServiceItemRequestDto model) => found(store.ServiceItems.FirstOrDefault(x => x.Id == model.Id) is { } item ? saveItem(item, model) : null));
        }
    }
}
