/*
 * Checks that Token.GetAccessToken fails with the shared empty-credentials message when either the
 * username or the password is blank, for both values of its boolean argument.
 */
using System;
using System.Threading.Tasks;
using TELTATRA.Notifier.Mobile.Runtime.HubCommon.Dto;
using Xunit;

namespace TELTATRA.Notifier.Mobile.Runtime.HubCommon.Tests
{
    public class TokenTests
    {
        /// <summary>
        /// Builds a Gateway around the given credentials, with a fresh GUID as client id and
        /// authority on each call.
        /// </summary>
        private static Gateway Gateway(string username, string password)
        {
            return new Gateway
            {
                Resource = "api://hub/.default", ClientId = Guid.NewGuid().ToString(), Authority = Guid.NewGuid().ToString(),
                Username = username, Password = password
            };
        }

        [Fact]
        public async Task EmptyUsernameOrPassword_GivesTheEmptyMessageWithoutSigningIn()
        {
            var empty = BusinessCore.Resources.StringResources.Message_InvalidGatewayUsernamePasswordEmpty;
            // Keeps the test from passing vacuously, since an empty Error would otherwise match an
            // empty resource.
            Assert.NotEmpty(empty);
            // A username of a single space is expected to count as empty.
            using (var token = new Token(Gateway(" ", "secret")))
            {
                var response = await token.GetAccessToken(false);
                Assert.False(response.IsSucceeded);
                Assert.Equal(empty, response.Error);
            }
            using (var token = new Token(Gateway("user@example.com", "")))
            {
                // Passing true here covers the other flag value for the empty-field case.
                var response = await token.GetAccessToken(true);
                Assert.False(response.IsSucceeded);
                Assert.Equal(empty, response.Error);
            }
        }
    }
}
