<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><title>DraviNex</title></head>
<body>
    <h2>Forgot your password?</h2>
    <p>We have sent your password to the e-mail address of your company.</p>
    <p><a href="/Main/Login.aspx">Sign in</a></p>
</body>
</html>
