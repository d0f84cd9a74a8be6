using System;
using System.Security.Claims;
using Microsoft.AspNetCore.Mvc;

namespace Rx.API.Controllers
{
    /// <summary>
    /// Routes every controller under api/[controller] and gives it the signed-in user from the
    /// bearer token's claims.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public abstract class BaseController : ControllerBase
    {
        protected Guid UserId => Guid.Parse(User.FindFirst(ClaimTypes.NameIdentifier).Value);

        protected string EmailId => User.FindFirst(ClaimTypes.Email).Value;
    }
}
