<%@ Page Language="C#" %>
<html>
<body>
    <p>The tests' site.</p>
</body>
</html>
