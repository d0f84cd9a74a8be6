/*
 * Starts the web API with console logging, scoped data repositories and bearer-token checks keyed
 * on AppSettings:Secret, then serves two static image folders and the controllers.
 */
using System.IO;
using System.Text;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.IdentityModel.Tokens;
using Rx.API.Helper;
using Rx.API.Middleware;
using Rx.Data;
using Rx.Data.Interfaces;
using Serilog;

Log.Logger = new LoggerConfiguration().WriteTo.Console().CreateLogger();

var builder = WebApplication.CreateBuilder(args);
var appSettings = builder.Configuration.GetSection("AppSettings");

builder.Services.AddScoped<IPaymentRepository, PaymentRepository>();
builder.Services.AddScoped<IPharmacyRepository, PharmacyRepository>();
builder.Services.AddScoped<IProductRepository, ProductRepository>();
builder.Services.AddScoped<ITransactionRepository, TransactionRepository>();
builder.Services.AddScoped<IUserRepository, UserRepository>();
builder.Services.Configure<AppSettings>(appSettings);
builder.Services.AddHttpContextAccessor();
// A token passes when its signature matches the Secret's ASCII bytes, which is how
// BearerToken.Issue signs it; issuer and audience go unchecked.
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
{
    options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidateIssuerSigningKey = true,
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(appSettings["Secret"])),
        ValidateIssuer = false,
        ValidateAudience = false
    };
});
builder.Services.AddControllers();

var app = builder.Build();
// This must run before requests arrive, since MyHttpContext.AppBaseUrl reads the request through
// this accessor.
MyHttpContext.Configure(app.Services.GetRequiredService<IHttpContextAccessor>());
var profileImages = Directory.CreateDirectory(Path.Combine(app.Environment.ContentRootPath, "ProfileImages"));
var pharmacyImages = builder.Configuration["Images:PharmacyImageFolder"];
app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(profileImages.FullName), RequestPath = "/" + builder.Configuration["Images:ProfileImageFolder"] });
// Unlike the profile folder, the pharmacy folder is not created here, so it must already exist
// under the content root, or PhysicalFileProvider throws at startup.
app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(Path.Combine(app.Environment.ContentRootPath, pharmacyImages)), RequestPath = "/" + pharmacyImages });
// Authentication runs first so User carries the token's claims when authorization and
// BaseController read them.
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();
app.Run();
